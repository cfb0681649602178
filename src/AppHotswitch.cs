/*
 * Full-screen overlay that runs a scramble transition, a hotswitch cooldown bar and short centered
 * messages. Update moves the scramble fill toward full or empty depending on IsFilling. It hides
 * the whole view once the scramble, the bar and any message are gone, and plays a finishing sound
 * the first time the fill empties. Without a TeleportPower instance it answers Action3 with a
 * random refusal message and a camera effect; with one it feeds the cooldown ratio to the bar. The
 * Cachete methods play a camera effect backwards, then forwards after a delay, optionally
 * revealing a message at that point.
 */
using System;
using System.Linq;
using Assets.Scripts.Utilities;
using InControl;
using UnityEngine;
using Utilities.CameraEffects;
using Random = UnityEngine.Random;

public class AppHotswitch : SHGUIview
{
	public SHGUIScrambHotswitch Scramble;
	public SHGUIHotswitchview HotswitchProgressBar;
	public bool DrawProgressbar;
	public bool PlaySound;
	private bool PlayOnce;
	private bool isFilling;
	public SHGUIHotswitchReadyview ReadyView;
	private static string[] notYetTexts;
	private static string[] wrongLevelTexts;
	public float EffectLength = 2f;
	private float showInfoTime;
	private string infoText = string.Empty;
	private static Action btu;
	public string Name = string.Empty;
	private string pattern = "░▒▓█████▓▒░                        ";
	private string patternSource = "█░▒▓    ";

	public AppHotswitch()
	{
		notYetTexts = LocalizationAccessHelperExtensions.ListT("AppHotswitch.notYetTexts.01.NOT_YET__DON_T_TOUCH_IT__NOTHING").ToArray();
		wrongLevelTexts = LocalizationAccessHelperExtensions.ListT("AppHotswitch.wrongLevelTexts.02.NOT_HERE__WRONG_SIMULATION").ToArray();

		this.Scramble = (this.AddSubView(new SHGUIScrambHotswitch(0, 0, SHGUI.current.resolutionX - 1, SHGUI.current.resolutionY - 1)) as SHGUIScrambHotswitch);
		this.HotswitchProgressBar = (this.AddSubView(new SHGUIHotswitchview(32)) as SHGUIHotswitchview);
		this.HotswitchProgressBar.hidden = true;
		// isFilling is false here, so the scramble starts full and empties on its own.
		this.Scramble.Fill = (isFilling ? 0f : 1f);
		this.Scramble.dontDrawViewsBelow = false;
		this.allowCursorDraw = false;
		this.dontDrawViewsBelow = false;
		// Sets the shared duration from which Update derives the fill speed.
		PlayerActions.duration = 3;
	}

	public void PlayScrambleOutSound()
	{
		// Skips playback when the loading sound object already exists, so repeated calls do not
		// stack it.
		if (UnityEngine.GameObject.Find("audio: R_Terminal_LoadingC") == null)
		{
			AudioManager instance = AudioManager.Instance;
			float loadingSoundVolume = AudioManager.LoadingSoundVolume;
			instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Terminal_LoadingC"], null, loadingSoundVolume, AudioManager.Instance.mixerInterfaceLoading, 128, true, true, true);
			if (isFilling)
				AudioManager.Instance.AudioFadeOutBGFader();
		}
	}

	public bool IsFilling
	{
		get
		{
			return isFilling;
		}
		// Setting resets the fill to the opposite end so the transition always runs in full: true
		// starts at 0 and fills up, false starts at 1 and empties.
		set
		{
			isFilling = value;
			Scramble.Fill = (isFilling ? 0f : 1f);
		}
	}

	public override void Update()
	{
		// With duration 3 the base step covers the range in 0.6 seconds: emptying takes 0.6 s, and
		// filling at 1.5 times the rate takes 0.4 s.
		float num = Time.unscaledDeltaTime / (PlayerActions.duration * 0.2f);
		Scramble.Fill += (isFilling ? num * 1.5f : -num);
		Scramble.Fill = Mathf.Clamp01(this.Scramble.Fill);
		this.Scramble.hidden = object.Equals(this.Scramble.Fill, 0f);
		// showInfoTime keeps the view visible while a message is showing, even after the scramble
		// and bar are hidden.
		if (HotswitchProgressBar.hidden && this.Scramble.hidden && showInfoTime < Time.unscaledTime)
			hidden = true;
		else
			hidden = false;
		if (PlaySound && Scramble.Fill == 0f && !PlayOnce)
		{
			if(AudioManager.Instance.FindObjectAndFade("R_Terminal_LoadingC", 0.2f, 0f, true, true).Length > 0)
			{
				AudioManager.Instance.PlayClip(AudioManager.AudioClips["INTERscramble_FINISHED"], null, 0.1f, AudioManager.Instance.mixerInterfaceLoading, 128, true, false, true);
			}
			PlayOnce = true;
		}
		if (TeleportPower.Instance == null)
		{
			if (notYetTexts != null && InputManager.ActiveDevice.Action3.WasPressed && PlayerActions.CURRENT.CanPerformActions())
			{
				// Integer Random.Range excludes its upper bound, so every entry can be picked. The
				// saved "hotswitchReady" flag selects the wrong-level list over the not-yet list.
				var text = (bool) SaveManager.Instance.GetValue("hotswitchReady",false)? wrongLevelTexts[Random.Range(0, wrongLevelTexts.Count())] : notYetTexts[Random.Range(0, notYetTexts.Count())];
				TextManager.DisplayQuick(text, 0.4f);
				CacheteInOut();
			}

			// Returning here leaves the progress bar as it was last set.
			return;
		}

		// For example, time 1.5 with a cooldown of 3 gives 0.5.
		HotswitchProgressBar.currentProgress = TeleportPower.Instance.time / TeleportPower.Instance.cooldownTime;
		if (DrawProgressbar && !MainDebug.hideUI)
		{
			HotswitchProgressBar.hidden = false;
			HotswitchProgressBar.fade = 1f;
		}
		else
		{
			HotswitchProgressBar.hidden = true;
			HotswitchProgressBar.fade = 0f;
		}
	}


	/// <summary>
	/// The reversed play runs four times faster. The forward play and the text punch are queued for
	/// 1.3 times that shortened duration, so they start after the reversed run's scaled length.
	/// </summary>
	public void CacheteInOut()
	{
		CameraEffectsManager.Instance["HotswitchRealtime"].TimeScale = 4f;
		CameraEffectsManager.Instance["HotswitchRealtime"].Play(Utilities.CameraEffects.PlayMode.Reversed);

		DelayedInvokeMarshal.Instance.Enqueue(() => { CameraEffectsManager.Instance["HotswitchRealtime"].Play();
			CameraEffectsManager.Instance["TextPunch"].Play();
		}, CameraEffectsManager.Instance["HotswitchRealtime"].Duration / CameraEffectsManager.Instance["HotswitchRealtime"].TimeScale * 1.3f, true);
	}

	public void CacheteInOutWithText(string text, float displayTime)
	{
		// Clears any current message first so it does not show during the reversed part; the new
		// one appears with the forward play.
		showInfoTime = 0f;
		infoText = string.Empty;
		CameraEffectsManager.Instance["HotswitchRealtime"].TimeScale = 4f;
		CameraEffectsManager.Instance["HotswitchRealtime"].Play(Utilities.CameraEffects.PlayMode.Reversed);
		DelayedInvokeMarshal.Instance.Enqueue(() =>
		{
			CameraEffectsManager.Instance["HotswitchRealtime"].Play();
			CameraEffectsManager.Instance["TextPunch"].Play();
			infoText = text;
			showInfoTime = Time.unscaledTime + displayTime;
		}, CameraEffectsManager.Instance["HotswitchRealtime"].Duration / CameraEffectsManager.Instance["HotswitchRealtime"].TimeScale * 1.3f, true);
	}

	public void TextInScramble(string text, float displayTime)
	{
		infoText = text;
		showInfoTime = Time.unscaledTime + displayTime;
	}

	public override void Redraw(int offx, int offy)
	{
		base.Redraw(offx, offy);
		if (showInfoTime > Time.unscaledTime)
		{
			// Draws the message on both the top and bottom rows, centered and then moved 17 cells
			// left. For example, width 64 and a 10-char text start at 32 - 17 - 5 + 1 = 11.
			SHGUI.current.DrawText(this.infoText, SHGUI.current.resolutionX / 2 - 17 - this.infoText.Length / 2 + 1, 0, 'w', 1f, ' ', false, false);
			SHGUI.current.DrawText(this.infoText, SHGUI.current.resolutionX / 2 - 17 - this.infoText.Length / 2 + 1, SHGUI.current.resolutionY - 1, 'w', 1f, ' ', false, false);
		}
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (fadingOut) return;
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (fadingOut) return;
	}

	public void SetFillWithTransparency(bool fill)
	{
		Scramble.FillGapsWithTransparency = fill;
	}
}
