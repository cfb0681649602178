/*
 * A scripted timeline for entering or leaving a tunnel sequence; InitTimeline disables quitting
 * and skipping, then queues phases with NewPhase for one direction. Going in starts a start sound
 * and plays the recorded tunnel text from progress 0.029 to 0.966 until it finishes. It then shows
 * a mind-copy progress view, waits for that view's remove flag, and either kills the timeline or
 * appends the going-out phases. Going out plays the recording from 0.966 down to 0.05, fades the
 * submaster channel back in, then kills the timeline and adds a short black view at the bottom of
 * the GUI.
 */
using UnityEngine;
using System.Collections.Generic;
using Utilities.CameraEffects;

public class AppTunnelsServer : SHGUIanimationtimeline
{

	public string FirstPopupContent = string.Empty;
	public string SecondPopupContent = string.Empty;
	public float MaxBrainCopyProgress = 1;
	public string TunnelFileName = string.Empty;
	public float TunnelsLength = 3;

	SHGUIview tunnelsAPP;
	APPcarpets glitchView;
	APPingamepopup popupView;
	SHGUIglowtext popupText;
	APPingamepopup popupDraggingOutView;
	AppHotswitch scrambleView;
	AudioSource fakeLoadingSound;
	AudioSource PyramidTunnelsInStartSound;
	AudioSource PyramidTunnelsOutStartSound;

	APPscrollconsole consoleAPP;

	bool autoEnd = true;

	public bool IsEntrySuccessful;
	public bool IsFirst;

	List<SHGUIMoveView> spamCloud;

	SHGUIview overlayText;
	SHGUIrect blackBgRect;

	public AppTunnelsServer()
	{

	}
		
	public void InitTimeline(bool goingIn = true)
	{
		allowQuitting = false;
		allowSkipping = false;
		phase = 0;
		SkipToPhase = -9;

		if (goingIn) {
			GoingInTimeline();
		} else {
			GoingOutTimeline();
		}
			
		AudioManager.Instance.FindObjectAndFade("terminal_loop", 5, 0, true, true);
	}
		
	void GoingInTimeline() {
		PunchIn(1);

		NewPhase ().OnStart (() => { 
			scrambleView = new AppHotswitch() {
				dontDrawViewsBelow = false,
				IsFilling = false,
				Scramble = {
					FillGapsWithTransparency = false,
					Fill = 0
			}};
			CameraManager.Instance.BlacknessCamera.enabled = false;
			AudioManager.Instance.AudioFadeOutSubmasterChannel();
			PyramidTunnelsInStartSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["PyramidTunnelsInStart"], channel: AudioManager.Instance.mixerInterfaceSFX, volume: 0.06f, isLooped: false);
			PyramidTunnelsInStartSound.gameObject.AddComponent<RandomizePitchOnStart>().PitchRandomization = 0.2f;
		}).EndInstantly();

		NewPhase ().OnStart (() => {
			tunnelsAPP = AddSubView(new APPplayrecordedtext(TunnelFileName).SetDirection(true));     
			var TunnelsBoxRecording = tunnelsAPP as APPplayrecordedtext;
			TunnelsBoxRecording.StayOnLastFrame = true;
			TunnelsBoxRecording.Duration = TunnelsLength;
			// Together with Duration = TunnelsLength and StayOnLastFrame, this holds the final
			// frame until the phase's end condition sees finished.
			TunnelsBoxRecording.InitialProgress = 0.029f;
			TunnelsBoxRecording.FinalProgress = 0.966f;
		}).OnEnd(() => {

			PyramidTunnelsInStartSound.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 0.5f;

            // spamCloud may be null, so it is checked before its views are killed.
            if (spamCloud != null)
            {
                for (var i = 0; i < spamCloud.Count; i++)
                {
                    var spammo = spamCloud[i];
                    spammo.Kill();
                }
            }
		}).EndCondition(() => ((APPplayrecordedtext)tunnelsAPP).finished);

		// Both following phases capture progressApp; the second waits on its remove flag, so it
		// relies on the first phase having created it.
		APPmindcopyprogress progressApp = null;
		NewPhase().OnStart(() => { 
			progressApp  = new APPmindcopyprogress(IsFirst,MaxBrainCopyProgress); 
			AddSubView(progressApp); 
		}).OnRedraw(() => { 
		}).EndAfter(3.5f).OnEnd(() => {
		});

		NewPhase().OnStart(() => {}).OnRedraw(() => { }).EndCondition(delegate {
			return progressApp.remove;
		});

		// This is evaluated when the timeline is built, not when the phases run, so
		// IsEntrySuccessful must be set before InitTimeline.
		if(!IsEntrySuccessful)
			GoingOutTimeline();
		else
		{
			NewPhase ().OnStart (() => {
				Kill();
			});
		}

	}


	void GoingOutTimeline() {
		NewPhase ().OnStart (() => { 
			PyramidTunnelsOutStartSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["PyramidTunnelsOutStart"], channel: AudioManager.Instance.mixerInterfaceSFX, volume: 0.1f, isLooped: false);
			if (glitchView != null)
				glitchView.KillInstant ();
			if (popupView != null)
				popupView.Kill ();
			if (popupText != null)
				popupText.Kill ();
            if (spamCloud != null)
                foreach (var spammo in spamCloud)
                    spammo.Kill();
			CameraEffectsManager.Instance["RedTextPunch"].Play ();	
			tunnelsAPP = AddSubView(new APPplayrecordedtext(TunnelFileName).SetDirection(false));
			tunnelsAPP.overrideFadeInSpeed = float.MaxValue;
			(tunnelsAPP as APPplayrecordedtext).Duration = TunnelsLength * 0.55f;
			(tunnelsAPP as APPplayrecordedtext).StayOnLastFrame = true;
			(tunnelsAPP as APPplayrecordedtext).loop = false;

			var TunnelsBoxOutRecording = tunnelsAPP as APPplayrecordedtext;
			TunnelsBoxOutRecording.FinalProgress = 0.05f;
			TunnelsBoxOutRecording.InitialProgress = 0.966f;
           

        }).EndCondition(() => ((APPplayrecordedtext)tunnelsAPP).finished);
        
        NewPhase ().OnStart (() => { 
			if (scrambleView != null) {
				scrambleView.Kill ();
			}
			scrambleView = new AppHotswitch() {
				dontDrawViewsBelow = false,
				Scramble = {
					FillGapsWithTransparency = false
				},  
				IsFilling = true
			};
			AudioManager.Instance.AudioFadeInSubmasterChannel();
		}).EndInstantly();    
		// This final phase relies on the first going-out phase having set
		// PyramidTunnelsOutStartSound. It kills this timeline, then adds a SHGUItempview holding a
		// full-screen rect at the bottom of the GUI and re-enables the blackness camera that the
		// going-in start phase disabled.
		NewPhase ().OnStart (delegate {
			if (popupDraggingOutView != null) {
				popupView.Kill ();
			}
			if (popupDraggingOutView != null) {
				tunnelsAPP.Kill ();
			}
			if (scrambleView != null) {
				scrambleView.KillInstant ();
			}
			if (popupText != null) {
				popupText.Kill ();
			}
			PyramidTunnelsOutStartSound.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 1f;
            Kill();
            var toBlack = new SHGUItempview (0.1f);
			blackBgRect = new SHGUIrect(0,0,SHGUI.current.resolutionX, SHGUI.current.resolutionY, '0', '█', 2);
			blackBgRect.PunchIn();
			toBlack.AddSubView (blackBgRect);
			SHGUI.current.AddViewAtBottom (toBlack);
			CameraManager.Instance.BlacknessCamera.enabled = true;
		});
	}
}
