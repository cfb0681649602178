/*
 * Drives the replay editing screen. It combines a mode state machine over EditReplayMode, a
 * timeline drawn under the other views, clip marking by holding the primary button, and a capture
 * and upload flow whose steps are reported from outside through the public setters. Update reads
 * input, moves between modes and pushes playTrimmed to the current replay player each frame. The
 * first Update after any mode change calls OnModeChanged to rebuild the prompts. Complete and
 * error modes run a timer, after which the view either closes and returns to the ending or falls
 * back to TurboFresh.
 */
using System.Collections.Generic;
using System.Text;
using Utilities.CameraEffects;
using Assets.Scripts.Utilities.Replays;
using SHReplays;

public enum EditReplayMode
{
	TurboFresh,
	FullPlayback,
	Recording,
	ClipPlayback,
	Capturing,
	CapturingPrepare,
	CapturingComplete,
	Uploading,
	UploadComplete,
	UploadError
}

public class APPeditreplay: SHGUIview
{
	public EditReplayMode currentMode = EditReplayMode.TurboFresh;
	/// <summary>
	/// -1 matches no mode, so the first Update always runs OnModeChanged.
	/// </summary>
	public EditReplayMode previousMode = (EditReplayMode)(-1);

	/// <summary>
	/// Timeline row: OnModeChanged sets it to 18 in the editing modes and 20 during capture and
	/// upload.
	/// </summary>
	private int timelineY = 18;
	private char standardColor = 'w';
	private char specialColor = 'w';
	/// <summary>
	/// Counts down every frame; OnModeChanged resets it to 2 s on entering CapturingComplete,
	/// UploadComplete or UploadError.
	/// </summary>
	private float timer = 3f;

	public APPeditreplay()
    {
		this.centeredViews = new List<SHGUIview>();
		this.allowCursorDraw = false;
		this.dontDrawViewsBelow = false;

        // A trim end other than float.MaxValue means the player already holds a clip, so editing
        // resumes in clip playback.
        this.didMarkSomething = (BralarixPlayer.Current.trimEnd != float.MaxValue);
        if (this.didMarkSomething)
        {
            this.currentMode = EditReplayMode.ClipPlayback;
            this.playTrimmed = true;
        }

		TextManager.THIS.Clear ();
    }

	public List<SHGUIview> centeredViews;
	/// <summary>
	/// Adds msg centered on row y, optionally blinking every 0.4 s or wrapped in a temporary view,
	/// and records it in centeredViews so the next mode change can remove it. Example: with a width
	/// of 80 and an 11-character message, x = 40 - 5 = 35.
	/// </summary>
	SHGUIview AddCenteredText(string msg, int y, char color, bool blinking = false,bool isTemp = false, float tempDestroyAfter = 2f)
	{
		SHGUIview ret = new SHGUItext(msg, SHGUI.current.resolutionX / 2 - msg.Length / 2, y, color, false);

		if (blinking)
		{
			SHGUIview blinkingView = new SHGUIblinkview(0.4f);
			blinkingView.AddSubView(ret);
			if (!isTemp)this.AddSubView(blinkingView);
			else
			{
				SHGUItempview tempView = new SHGUItempview(tempDestroyAfter);
				tempView.AddSubView(blinkingView);
				this.AddSubView(tempView);
			}
			// The blink wrapper, not the inner text, is what gets recorded and returned. Every
			// call in this class passes isTemp false, so the temporary wrapper is not built here.
			this.centeredViews.Add(blinkingView);
			return blinkingView;
		}

		if (!isTemp)this.AddSubView(ret);
		else
		{
			SHGUItempview tempView = new SHGUItempview(tempDestroyAfter);
			tempView.AddSubView(ret);
			this.AddSubView(tempView);
		}
		
		this.centeredViews.Add(ret);

		return ret;

	}

	/// <summary>
	/// Kills each recorded view and skips nulls; the list itself is not emptied.
	/// </summary>
	void ClearCenteredTexts()
	{
		for (int i = 0; i < centeredViews.Count; i++) {
			if (centeredViews[i] != null)centeredViews [i].Kill ();
		}
	}

	public override void Redraw (int offx, int offy)
	{
		// Timeline pixels are written before the subviews redraw.
		DrawTimeline();

		base.Redraw (offx, offy);
	}

	bool playTrimmed = false;
	bool marking = false;
	bool didMarkSomething = false;
	bool interactionBlocked = false;
	int firstMarkedFrameX = -1;
	int lastMarkedFrameX = -1;
	/// <summary>
	/// Draws one column per time slice, columns 1 to maxWidth-1 at x 0 to maxWidth-2, where
	/// maxWidth is the resolution width minus 1. It also records the first and last marked x for
	/// GlitchOutMarkedFrames. Example: a 10 s replay at width 101 gives maxWidth 100 and a step of
	/// 0.1, so column 25 stands for 2.5.
	/// </summary>
	void DrawTimeline()
	{
		int maxWidth = SHGUI.current.resolutionX - 1;
		float totalRealtimeSecs = SHReplaysManager.Instance.ReplayTotalTime;
		float normalizedTimeStep = totalRealtimeSecs / maxWidth;


		bool hasDrawnPointer = false;
		int drawAtX = 0;
		int drawAtY = timelineY;
		char markCol = this.specialColor;

		// Reset on each draw, so both stay -1 when no column is marked.
		firstMarkedFrameX = -1;
		lastMarkedFrameX = -1;

		for (int i = 1; i < maxWidth; i++)
		{
			bool framewasMarked = false;
			bool currentlyDisplayedFrame = false;
			float normalizedTime = i * normalizedTimeStep;

			// A column counts as marked when the player is trimmed and the column's time lies in
			// the trim range; the extra step keeps the column covering trimEnd inside the range.
			if (BralarixPlayer.Current.IsTrimmed && normalizedTime >= BralarixPlayer.Current.trimStart && normalizedTime <= BralarixPlayer.Current.trimEnd + normalizedTimeStep)
			{
				framewasMarked = true;
			}

			// True for every column at or after the current playback time; only the first such
			// column gets the pointer.
			if (normalizedTime >= BralarixPlayer.Current.currentNormalizedTime)
			{
				currentlyDisplayedFrame = true;
			}

			if (!framewasMarked)
			{
				SHGUI.current.SetPixelFront ('░', drawAtX, drawAtY, standardColor);
			}
			else
			{

				if (firstMarkedFrameX == -1) firstMarkedFrameX = drawAtX;
				lastMarkedFrameX = drawAtX;

				SHGUI.current.SetPixelFront ('█', drawAtX, drawAtY, this.specialColor);
			}

			if (!this.marking)
			{
				markCol = this.standardColor;
			}
			else
			{
				markCol = this.specialColor;
			}

			// While capturing, columns before the pointer are overwritten with glitch characters:
			// only the marked ones when a clip exists, and all of them otherwise.
			if (currentMode == EditReplayMode.Capturing)
			{
				markCol = this.specialColor;

				if (didMarkSomething)
				{
					if (framewasMarked && !currentlyDisplayedFrame)
					{
						SHGUI.current.SetPixelFront (StringScrambler.GetGlitchChar (), drawAtX, drawAtY, this.specialColor);
					}
				}
				else
				{
					if (!currentlyDisplayedFrame)
					{
						SHGUI.current.SetPixelFront (StringScrambler.GetGlitchChar (), drawAtX, drawAtY, this.specialColor);
					}
				}
			}

			// The pointer is a '|' above and below the column, with a glitch character on the line
			// itself while marking.
			if (currentlyDisplayedFrame && !hasDrawnPointer)
			{
				hasDrawnPointer = true;
				SHGUI.current.SetPixelFront ('|', drawAtX, drawAtY - 1, markCol);
				SHGUI.current.SetPixelFront ('|', drawAtX, drawAtY + 1, markCol);

				if (marking)
				{
					SHGUI.current.SetPixelFront (StringScrambler.GetGlitchChar (), drawAtX, drawAtY, this.specialColor);
				}

			}

			drawAtX++;
		}

		// If playback is past every column, the pointer goes on the last drawn column, x =
		// maxWidth - 2.
		if (!hasDrawnPointer)
		{
			drawAtX--;
			SHGUI.current.SetPixelFront ('|', drawAtX, drawAtY - 1, markCol);
			SHGUI.current.SetPixelFront ('|', drawAtX, drawAtY + 1, markCol);

			if (marking)
			{
				SHGUI.current.SetPixelFront (StringScrambler.GetGlitchChar (), drawAtX, drawAtY, this.specialColor);
			}
		}
	}

	bool SubtitleBackgroundVisible = false;
	public override void Update ()
	{
		base.Update ();

        // Once the view is fading out, no input or mode logic runs.
        if (this.fadingOut)
        {
            if (this.SubtitleBackgroundVisible == true && CameraEffectsManager.Instance["ShowSubtitle"] != null)
            {
                this.SubtitleBackgroundVisible = false;
            }
            return;
        }

		if (this.SubtitleBackgroundVisible == false && CameraEffectsManager.Instance["ShowSubtitle"] != null)
		{             
			this.SubtitleBackgroundVisible = true;
		}

		// Checked before anything below changes currentMode, so a change made later in this frame,
		// or by a public setter, is handled on the next Update.
		if (currentMode != this.previousMode)
		{
			OnModeChanged ();
		}

		previousMode = currentMode;


		//Capturing
		if (currentMode == EditReplayMode.CapturingPrepare || currentMode == EditReplayMode.Capturing || currentMode == EditReplayMode.CapturingComplete
			|| currentMode == EditReplayMode.Uploading || currentMode == EditReplayMode.UploadComplete 
			|| this.currentMode == EditReplayMode.UploadError)
		{
			// interactionBlocked is set here and cleared once the mode leaves these states.
			interactionBlocked = true;
			// In the blocked modes, any blink message is removed every frame.
			ShowBlinkMessage (null);
        }
        else
        {
            interactionBlocked = false;
        }
        // Decremented in every mode, but only the complete and error modes read it.
        timer -= UnityEngine.Time.unscaledDeltaTime;

		// An upload error returns to TurboFresh about 2 s after it was entered.
		if (this.currentMode == EditReplayMode.UploadError && timer < 0)
		{
			currentMode = EditReplayMode.TurboFresh;
		}

		// About 2 s after a capture or upload completes, the clip is dropped and pending subtitles
		// and static text are cleared. The view then closes and control returns to the ending; the
		// end animation starts only outside endless mode.
		if (currentMode == EditReplayMode.UploadComplete || currentMode == EditReplayMode.CapturingComplete)
		{
			if (timer < 0)
			{
				DiscardClip();

				TextManager.ClearSubtitleSHGUIQueue();
				TextManager.ClearStatic ();
				this.Kill();
				if (!LevelSetup.IsEndless) LevelFlowControl.Instance.StartGallaRixGallaRixAnimation();
				Assets.Scripts.Utilities.Replays.KillstagramController.Instance.BackToEnding();
			}
		}


		if (!interactionBlocked)
		{
			// IsPressed is the held state, so holding Action1 keeps marking set; a mouse click
			// sets it only on the down frame, and it stays set until release.
			if (UnityEngine.Input.GetMouseButtonDown (0) || InControl.InputManager.ActiveDevice.Action1.IsPressed)
			{
				marking = true;
			}

			// Releasing ends marking and switches to playing the trimmed clip.
			if (UnityEngine.Input.GetMouseButtonUp (0) || InControl.InputManager.ActiveDevice.Action1.WasReleased)
			{
				ShowBlinkMessage (null);
				if (marking)
				{
					playTrimmed = true;
					StopMarking ();
				}
			}

			// Each marking frame slows playback to 0.3 and extends the trim by marking the current
			// frame. If the replay loops meanwhile, marking stops as if the button were released.
			if (marking)
			{
				currentMode = EditReplayMode.Recording;
				playTrimmed = false;
				didMarkSomething = true;
				BralarixPlayer.Current.playbackSpeedMultiplier = 0.3f;
				BralarixPlayer.Current.MarkCurrentFrameForTrimming (0.032f);

				
				if (BralarixPlayer.Current.replayLooped)
				{
					playTrimmed = true;
					StopMarking ();
				}

			}
			else if (didMarkSomething)
			{
				currentMode = EditReplayMode.ClipPlayback;
				// A clip whose trimEnd minus trimStart is under 0.2 is discarded at once, which
				// also clears didMarkSomething.
				if (BralarixPlayer.Current.trimEnd - BralarixPlayer.Current.trimStart < 0.2f)
				{
					DiscardClip ();
				}
			}
			else if (currentMode != EditReplayMode.TurboFresh)
			{
				// Without a clip, any mode except TurboFresh falls to FullPlayback; TurboFresh
				// stays until the first marking or capture.
				this.currentMode = EditReplayMode.FullPlayback;
			}

			// Right click, releasing Action2 or Escape drops any clip.
			if (UnityEngine.Input.GetMouseButtonDown (1) || (InControl.InputManager.ActiveDevice.Action2.WasReleased) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
			{
				DiscardClip();
			}

			// F5 or holding Action3 asks the player to capture. Once the player reports
			// capturingReplay, the mode becomes Capturing and input is blocked from the next
			// frame.
			if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F5) || InControl.InputManager.ActiveDevice.Action3.IsPressed)
			{
				BralarixPlayer.Current.CaptureReplay ();
			}

			if (BralarixPlayer.Current.capturingReplay)
			{
				currentMode = EditReplayMode.Capturing;
			}
		}

		// Pushed every frame, including while input is blocked.
		BralarixPlayer.Current.playTrimmed = playTrimmed;
	}

	/// <summary>
	/// Resets the marking state, clears the player's trimming and plays the glitch effect over the
	/// last drawn marked range.
	/// </summary>
	void DiscardClip()
	{
		marking = false;
		playTrimmed = false;
		didMarkSomething = false;
		BralarixPlayer.Current.ClearTrimming();
		GlitchOutMarkedFrames ();
	}

    void GlitchOutMarkedFrames()
    {
        // Uses the x range found by the last DrawTimeline and does nothing if no column was
        // marked.
        if (lastMarkedFrameX == -1 || firstMarkedFrameX == -1) return;
        SHGUIview tempView = new SHGUItempview(.05f);

        StringBuilder glitchString = new StringBuilder();
        // lastMarkedFrameX itself is not covered: first 10 and last 14 give four blocks at x 10 to
        // 13.
        for (int i = firstMarkedFrameX; i < lastMarkedFrameX; i++)
        {
            glitchString.Append('█');
        }

        SHGUItext glitchTextView = new SHGUItext(glitchString.ToString(), firstMarkedFrameX, timelineY, this.specialColor, false);
        tempView.AddSubView(glitchTextView);
        tempView.PunchIn(1f);
        tempView.overrideFadeOutSpeed = 0.5f;
        AddSubView(tempView);
    }

	SHGUIview currentTempView;
	/// <summary>
	/// Removes the previous prompts, then sets the timeline row and adds the prompts for the new
	/// mode. Complete and error modes show static text and arm the 2 s timer instead.
	/// </summary>
	void OnModeChanged()
	{
        ClearCenteredTexts ();

		if (this.currentMode == EditReplayMode.TurboFresh)
		{
			timelineY = 18;
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_PRESSAGAINFORFULL_INPUT"), timelineY-2, this.standardColor, false,false, 2f);
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_HOLDTOEDIT_INPUT"), timelineY+2, this.standardColor, false, false, 2f);
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_PLAYBACK_INPUT"), timelineY + 3, this.standardColor, false, false, 2f);
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_QUIT_INPUT"), SHGUI.current.resolutionY - 1, this.standardColor, false, false, 2f);
		}

		if (this.currentMode == EditReplayMode.FullPlayback)
		{
			timelineY = 18;
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_UPLOADFULL_INPUT"), timelineY - 2, this.standardColor, false, false, 2f);
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_HOLDTOEDIT_INPUT"), timelineY + 2, this.standardColor, false, false, 2f);
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_PLAYBACK_INPUT"), timelineY + 3, this.standardColor, false, false, 2f);
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_QUIT_INPUT"), SHGUI.current.resolutionY - 1, this.standardColor, false, false, 2f);
		}
		else if (this.currentMode == EditReplayMode.ClipPlayback)
		{
			timelineY = 18;
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_UPLOADCLIP_INPUT"), timelineY-2, this.standardColor, false, false, 2f);
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_DISCARDCLIP_INPUT"), timelineY+2, this.standardColor, false, false, 2f);
            this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_PLAYBACK_INPUT"), timelineY + 3, this.standardColor, false, false, 2f);
            this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_QUIT_INPUT"), SHGUI.current.resolutionY - 1, this.specialColor, false, false, 2f);
		}
		else if (this.currentMode == EditReplayMode.Recording)
		{
			timelineY = 18;
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_RECORDING"), timelineY - 2, this.specialColor, true,false, 2f);
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_RECORDING"), timelineY + 2, this.specialColor, true, false, 2f);
		}
		else if (this.currentMode == EditReplayMode.Capturing)
		{
			timelineY = 20;
			TextManager.DisplayStatic (LocalizationAccessHelperExtensions.T("EDITREPLAY_CAPTURING"), true);
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_CANCEL_INPUT"), timelineY + 2, this.specialColor, false, false, 2f);
		}
		else if (this.currentMode == EditReplayMode.CapturingComplete)
		{
			timelineY = 20;
			TextManager.DisplayStatic("CAPTURE;COMPLETE", false);
			this.timer = 2f;
		}
		else if (this.currentMode == EditReplayMode.Uploading)
		{
			timelineY = 20;
			TextManager.DisplayStatic(LocalizationAccessHelperExtensions.T("EDITREPLAY_UPLOADING"), false);
			this.AddCenteredText(LocalizationAccessHelperExtensions.T("EDITREPLAY_CANCEL_INPUT"), timelineY + 2, this.specialColor, false, false, 2f);
		}
		else if (this.currentMode == EditReplayMode.UploadComplete)
		{
			timelineY = 20;
			TextManager.DisplayStatic(LocalizationAccessHelperExtensions.T("EDITREPLAY_UPLOADCOMPLETE"), false);
			this.timer = 2f;
        }
		else if (this.currentMode == EditReplayMode.UploadError)
		{
			timelineY = 20;
			TextManager.DisplayStatic(LocalizationAccessHelperExtensions.T("EDITREPLAY_UPLOADERROR"), false);
			this.timer = 2f;
		}
	}

	/// <summary>
	/// Replaces the current blink message; null only removes it, and every call in this class
	/// passes null. A message would appear four rows above the timeline, blink every 0.3 s and be
	/// removed after 2 s.
	/// </summary>
	void ShowBlinkMessage(string msg)
	{
		if (this.currentTempView != null)
		{
			this.currentTempView.Kill ();
			this.currentTempView = null;
		}

		if (msg == null)
		{
			return;
		}

		SHGUIview text = new SHGUItext(msg, SHGUI.current.resolutionX / 2 - msg.Length / 2, timelineY - 4, this.standardColor, false);
		SHGUIview blinkingText = new SHGUIblinkview(0.3f);
		SHGUIview tempView = new SHGUItempview(2f);

		tempView.AddSubView (blinkingText);
		blinkingText.AddSubView (text);
		this.currentTempView = tempView;
		this.AddSubView (tempView);
	}

	public override void ReactToInputKeyboard (SHGUIinput key)
	{
		// While the trimmed clip plays, keys are ignored entirely, including by the base handler.
		if (playTrimmed)return;
		base.ReactToInputKeyboard (key);
        
		if (key == SHGUIinput.esc)
		{
			// Escape is ignored during capture and upload. Otherwise it starts the end animation,
			// or the endless summary in endless mode, and then closes the view.
			if (interactionBlocked)
			{
				return;
			}
			if (!LevelSetup.IsEndless) LevelFlowControl.Instance.StartGallaRixGallaRixAnimation();
			else
			{
				UnityEngine.GameObject.FindObjectOfType<EndlessControl>().ShowEndlessSummary();
			}
			this.Kill ();
			TextManager.ClearStatic ();
		}
	}

	public override void ReactToInputMouse (int x, int y, bool clicked, SHGUIinput scroll)
	{
		base.ReactToInputMouse (x, y, clicked, scroll);
	}

	/// <summary>
	/// Public so other code can end marking; it has no effect unless marking is on.
	/// </summary>
	public void StopMarking ()
	{
		if (this.marking)
		{
			this.marking = false;
			this.playTrimmed = true;
		}
	}

    /// <summary>
    /// The public setters only change currentMode; the next Update notices the change and runs
    /// OnModeChanged.
    /// </summary>
    public void TurboFresh()
    {
        currentMode = EditReplayMode.TurboFresh;
    }

	public void CaptureComplete()
	{
		this.currentMode = EditReplayMode.CapturingComplete;
	}

	public void UploadStarted ()
	{
		this.currentMode = EditReplayMode.Uploading;
	}

	public void UploadComplete()
	{
		this.currentMode = EditReplayMode.UploadComplete;
	}

	public void UploadError()
	{
		this.currentMode = EditReplayMode.UploadError;
	}

	/// <summary>
	/// Tears down at once, the same way as the timed path after completion, without waiting for the
	/// timer.
	/// </summary>
	public void CaptureError()
	{

		DiscardClip();

		currentMode = EditReplayMode.TurboFresh;

		TextManager.ClearSubtitleSHGUIQueue();
		TextManager.ClearStatic ();
		this.Kill();
		if (!LevelSetup.IsEndless) LevelFlowControl.Instance.StartGallaRixGallaRixAnimation();
		Assets.Scripts.Utilities.Replays.KillstagramController.Instance.BackToEnding();
	}
}
