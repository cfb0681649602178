/*
 * Plays the cage scene after the hotswitch. Start teleports the player into the cage, shows a
 * blank view and then a timed popup, and starts the cage background loop. It then shows two
 * prompts, opens the door, and loads the next level once the player enters EndingTrigger. The
 * background loop is created in one queued step and faded out in a later one through a captured
 * local. AddEndlessQuestion is a separate choice prompt that asks again after 4 s on "no" and sets
 * doesPlayerWantEndless on "yes".
 */
using UnityEngine;
using NodeCanvas.Framework;
using Assets;
using Assets.Scripts.Utilities;
using UnityEngine.UI;
using UnityEngine.Audio;
using Utilities.CameraEffects;

public class piCyberSpace1_EFlowControlVariant_1: LevelTimeline {
	public GameObject CageCenter;
	public GameObject DogCageDoor;
	public GameObject FloorUnderDogCage;
	public GameObject CageBack;
	public GameObject Lookat;
	public GameObject FinalLight;
	public GameObject EndingTrigger;
	bool doesPlayerWantEndless;
	void Start () {
		Init();
		// CageBack and FloorUnderDogCage are set before the level-load wait; the teleport into the
		// cage follows it.
		Activate(CageBack);
		Deactivate(FloorUnderDogCage);
		WaitForLevelLoad();
		TeleportPlayer(CageCenter);
		FadeInWithoutHotswitch();
		ExecuteFunction(delegate(){
			cyberflow.AsciiFilter();
			CameraEffectsManager.Instance["BlackMenuIn"].Play();
		});
		Deactivate(FinalLight);
		ExecuteFunction(delegate() {
			AudioManager.Instance.AudioFadeOutBGFader();
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["HOTSWITCH_USED_END"], null,
				0.5f, AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);
			// A blank top view that hides the views below, shown while the hotswitch end clip
			// plays; the next step follows after a 3 s wait.
			var popup = new SHGUItempview(3);
			popup.dontDrawViewsBelow = true;
			popup.allowCursorDraw = false;
			SHGUI.current.AddViewOnTop(popup);
		});
		WaitRealtime(3);
		ExecuteFunction(delegate () {
			var popup = new SHGUItempview(6.5f);
			popup.AddSubView(new APPingamepopup(
				LocalizationAccessHelperExtensions.T("piCyberSpace1_EFlowControlVariant_1.01.YOU_ARE_STILL_WEAK_NOW_BACK_TO"),
				SHAlign.Center, false).SetShowInstructions(false));
			popup.dontDrawViewsBelow = true;
			popup.allowCursorDraw = false;
			// Shifts the popup one column right of its default position.
			popup.x++;
			SHGUI.current.AddViewOnTop(popup);
		});
		WaitRealtime(7);
		// Starts at volume 0 and fades in to 0.1. The step after EndingTrigger fades it out
		// through this captured variable.
		AudioSource bgLoop=null;
		ExecuteFunction(delegate() {
			AudioManager.Instance.AudioFadeIntBGFader();
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberCagePlayerAppear"], null,
				1f, AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);
			bgLoop = AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberCageBackgroundLoop"], null,
				0f, AudioManager.Instance.mixerInterfaceSFX, 128, false, true, true);
			bgLoop.gameObject.AddComponent<AudioFadeIn>().desiredVolume = 0.1f;
		});
		ExecuteFunction(delegate() {flow.MakePlayerLookAt(Lookat.transform);});
		Interpolator("StaticPunch");

		WaitRealtime(20);
		ExecuteFunction(delegate() {
			AppAsciiGame.Instance.DisplayPrompter(LocalizationAccessHelperExtensions.T("piCyberSpace1_EFlowControlVariant_1.01.SOMETHING_IS_HOLDING_YOU_BACK"));
		});
		WaitRealtime(10);
		ExecuteFunction(delegate() {
			AppAsciiGame.Instance.DisplayPrompter(LocalizationAccessHelperExtensions.T("piCyberSpace1_EFlowControlVariant_1.02.YOU_MUST_SET_YOURSELF_FREE"));
		});
		WaitRealtime(7.5f);
		// The door opens only after both prompts, about 17.5 s after the first one appears.
		Deactivate(DogCageDoor);
		Activate(FinalLight);
		Interpolator("StaticPunch");
		ExecuteFunction(delegate() {
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberCageOpenDoor"], null,
				1f, AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);
			FinalLight.GetComponentInChildren<AudioSource>().Play();
		});
		WaitUntilPlayerEntersTrigger(EndingTrigger);
		ExecuteFunction(delegate () {
			bgLoop.gameObject.AddComponent<AudioFadeOutAndDestroy>();
			FinalLight.GetComponentInChildren<AudioSource>().gameObject.AddComponent<AudioFadeOutAndDestroy>();
			flow.LoadNextLevel();
		});

		// A very long wait that holds the sequence after the level load is requested.
		Wait(10000000f);
	}
	void AddEndlessQuestion() {
		string text = LocalizationAccessHelperExtensions.T("piCyberSpace1_EFlowControlVariant_1.03.DO_YOU_WANT_TO_UNLOCK_ENDLESS");
		var temp = new SHGUIchoice(text,
			SHGUI.current.GetCenterX(string.Empty),
			SHGUI.current.GetCenterY()
		);
		temp.dontDrawViewsBelow = false;
		temp.allowCursorDraw = false;
		// On "no", the choice is closed and the player unstopped, and AddEndlessQuestion is queued
		// to run again in 4 s. The question repeats until "yes" is chosen.
		temp.SetOnNo(delegate () {
			temp.Kill();
			CameraEffectsManager.Instance["RedTextPunch"].Play();
			PlayerController.Instance.Unstop();
			DelayedInvokeMarshal.Instance.Enqueue( 
				delegate() { AddEndlessQuestion(); }, 4f, true
			);
		});
		temp.SetOnYes(delegate () {
			temp.Kill();
			PlayerController.Instance.Unstop();
			doesPlayerWantEndless = true;
		});
		// The player is stopped while the choice is on screen; both answers unstop them.
		CameraEffectsManager.Instance["RedTextPunch"].Play();
		PlayerController.Instance.Stop();
		SHGUI.current.AddViewOnTop(temp);
	}
}
