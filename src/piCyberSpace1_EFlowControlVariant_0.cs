/*
 * Scripts the return through cipher space into the dog cage. Start queues an ordered series of
 * steps: the intro, an auto-walk, trigger waits, timed prompts, and the shaping and roar apps. The
 * three view-building methods assemble SHGUI text-mode scenes: a memory-restore scroll console, a
 * brain revealed behind a shrinking cover, and a brain followed by chat. ShowOnlyBrain and
 * RestoringMemory wrap their launch in the BlackMenuIn effect; DrawBrain runs its timeline through
 * RunSHApp. PrepareCoverStringForASCIIArt builds the mask both brain reveals draw over the art.
 * Audio sources pass between steps through captured locals, so those steps must keep their queued
 * order.
 */
using UnityEngine;
using NodeCanvas.Framework;
using System.Collections.Generic;
using Utilities.CameraEffects;

public class piCyberSpace1_EFlowControlVariant_0: LevelTimeline {
	/// <summary>
	/// Passed to cyberflow.PrepareAutoWalk before the AutoWalk action runs.
	/// </summary>
	public Transform AutoWalkTarget;
	public GameObject EndingVariant;
	public GameObject EndingWallToBeRemoved;
	public GameObject AppTrigger;
	public GameObject EndingPillars;
	public GameObject VoicesTextTrigger;
	public GameObject DisableDOFTrigger;
	public GameObject RestoringMemoryTrigger;
	public GameObject ShowBrainTrigger;
	public GameObject DogCageTrigger;
	public GameObject DogCage;
	public GameObject DogExit;
	public GameObject FloorUnderDogCage;
	public GameObject DogCageBack;
	public AudioSource CageBGSound;
	public AudioSource NearCageBGSound;
	public List<SHGUIchatpositioner> textVoices = new List<SHGUIchatpositioner>();
	void Start () {
		// A direct call, not a queued step, so the flag is saved as soon as Start runs, before
		// Init and the level-load wait.
		SaveManager.Instance.SetValue("hotswitchReady", true);
		Init();
		// The floor and the ending pillars start inactive; EndingPillars is activated again only
		// after the roar app has run.
		Deactivate(FloorUnderDogCage);
		Deactivate(EndingPillars);
		WaitForLevelLoad();
		FadeInWithoutHotswitch();
		ExecuteFunction(delegate(){
			// The crosshair is disabled both hard and soft here, and again after the intro.
			Crosshair2D.Instance.DisableHard();
			Crosshair2D.Instance.SetEnabled(false);
		});
		// The step's result is the status returned by CyberIntro, so the steps after it wait on
		// the intro.
		ImplementedAction(delegate(){
			return cyberflow.CyberIntro("ReturnThroughCipherSpace");
		});
		ExecuteFunction(delegate(){
			Pause.Instance.MenuAllowed = false;
			PlayerActions.CURRENT.allowPlayerRestart = true;
			cyberflow.AsciiFilter();
			CameraEffectsManager.Instance["BlackMenuIn"].Play();
			cyberflow.PrepareAutoWalk(AutoWalkTarget, 12f, 15f);
			Crosshair2D.Instance.DisableHard();
			Crosshair2D.Instance.SetEnabled(false);
		});
		// Declared outside the delegates so the clip stored by the next step reaches the fade-out
		// step after AutoWalk; if the play step moved after that one, the fade would read null.
		AudioSource CyberTunnelsInSound = null;
		ExecuteFunction(delegate(){
			CyberTunnelsInSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberTunnelsIn"], null,
				1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false);
		});
		// The tunnel loop keeps playing for the whole auto-walk, until the step below fades it
		// over 0.5 s.
		ImplementedAction(delegate(){
			return cyberflow.AutoWalk(true);
		});
		ExecuteFunction(delegate(){
			CyberTunnelsInSound.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 0.5f;
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberAutoWalkEnd"], null,
				0.05f, AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);
		});
		// The ending geometry appears once the walk is done. The two trigger waits that follow run
		// in order, so DogCageTrigger only counts after DisableDOFTrigger has been entered.
		Activate(EndingVariant);
		RequestTutorialMessage("MOVE_TUTORIAL_INPUT", "walking", 0f, 8f);
		WaitUntilPlayerEntersTrigger(DisableDOFTrigger);
		WaitUntilPlayerEntersTrigger(DogCageTrigger);
		ExecuteFunction(delegate(){
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_terminal_newline_3"],
				null, 0.2f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false);
		});
		// Closing the back of the cage comes before the punch and the cage-close clip, so the
		// player is shut in as the sound plays.
		Activate(DogCageBack);
		Punch();
		ExecuteFunction(delegate() {
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberCageClose"], null,
				1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false);
			// Crossfade: the cage loop fades in to 0.1 while the near-cage loop fades out over 1 s
			// and is destroyed.
			CageBGSound.gameObject.AddComponent<AudioFadeIn>().desiredVolume = 0.1f;
			NearCageBGSound.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 1f;
		});
		// Realtime timing: punch, 1.5 s, punch, 2.1 s, first prompt, 6.75 s, second prompt, 6.75
		// s, release of look-at, 1 s, then the shaping app.
		WaitRealtime(1.5f);
		Punch();
		WaitRealtime(2.1f);
		ExecuteFunction(delegate() {
			AppAsciiGame.Instance.DisplayPrompter(LocalizationAccessHelperExtensions.T("piCyberSpace1_EFlowControlVariant_0.01.THE_SYSTEM_WILL_SET_YOU_FREE"));
		});
		WaitRealtime(6.75f);
		ExecuteFunction(delegate() {
			AppAsciiGame.Instance.DisplayPrompter(LocalizationAccessHelperExtensions.T("piCyberSpace1_EFlowControlVariant_0.02.YOU_NEED_TO_BE_SHAPED"));
		});
		WaitRealtime(6.75f);
		ExecuteFunction(delegate(){
			Crosshair2D.Instance.SetEnabled(false);
			LevelFlowControl.Instance.ReleasePlayerLookAt();
		});
		WaitRealtime(1f);
		// The app object is created when Start runs but launched only when its RunSHApp step is
		// reached.
		var app = new APPshaping2();
		app.allowCursorDraw = false;
		// Shared by this step and the one after the app, which fades this source and reuses the
		// variable for the end clip.
		AudioSource shapingSource = null;
		ExecuteFunction(delegate() {
			// Both wind loops are found by object name and faded before the shaping sound starts.
			AudioManager.Instance.FindObjectAndFade("ATM: windloop cage", 1f, 0f, true, true);
			AudioManager.Instance.FindObjectAndFade("ATM: windloop (2)", 1f, 0f, true, true);
			shapingSource = AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberShaping"], null,
				0.5f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
		});
		RunSHApp(app, false, false);
		var roar = new APProar();
		ExecuteFunction(delegate() {
			// Fades and destroys the shaping loop, then reassigns shapingSource to the end clip.
			shapingSource.gameObject.AddComponent<AudioFadeOutAndDestroy>();
			shapingSource = AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberShapingEnd"], null,
				1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
			Crosshair2D.Instance.SetEnabled(false);
			LevelFlowControl.Instance.ReleasePlayerLookAt();
		});
		ImplementedAction(delegate() {
			return flow.LaunchSHGUIApp(roar, true);
		});
		RunSHApp(roar);
		// After the roar, the pillars appear and player actions are unblocked. DogExit is removed
		// 1.5 s later, and the sequence then waits for AppTrigger.
		Activate(EndingPillars);
		ExecuteFunction(delegate() {
			flow.BlockPlayerActions(false);
		});
		WaitRealtime(1.5f);
		Deactivate(DogExit);
		WaitUntilPlayerEntersTrigger(AppTrigger);
		ExecuteFunction(delegate () {
			Crosshair2D.Instance.SetEnabled(false);
		});
	}
	/// <summary>
	/// Builds a background view holding a centred chat popup and a scroll console. The console's
	/// queue drives the whole scene and ends by killing the background view, which closes the
	/// launched app. The launch plays BlackMenuIn on start and reverses it on end.
	/// </summary>
	void RestoringMemory() {
		var backgroundView = new SHGUIview();
		backgroundView.allowCursorDraw = false;
		backgroundView.dontDrawViewsBelow = false;
		string image = LocalizationAccessHelperExtensions.T("piCyberSpace1_EFlowControlVariant_0.03.RESTORING_MEMORY_IMAGE");
		var popup = new SHGUIguruchatwindow();
		popup.showInstructions = false;
		popup.SetAlign(SHAlign.Center);
		popup.SetContent("^Fr^Cr^M2"+image);
		popup.PunchIn(1f);
		var phoneChat = new SHGUIchatpositioner(SHGUIchatposition.Center);
		// The positioner is centred on an empty string; the popup is centred on the image text,
		// one row above the centre row.
		phoneChat.x = SHGUI.current.GetCenterX(string.Empty);
		phoneChat.y = SHGUI.current.GetCenterY();
		phoneChat.AddChat(popup);
		popup.x = SHGUI.current.GetCenterX(image);
		popup.y = SHGUI.current.GetCenterY()-1;
		// Declared before assignment so the queued action below can refer to the console and
		// switch resetInputAxes back on.
		APPscrollconsole memoryRestoreScrollConsole = null;
		memoryRestoreScrollConsole = backgroundView.AddSubView(new APPscrollconsole()) as APPscrollconsole;
		memoryRestoreScrollConsole.resetInputAxes = false;
		memoryRestoreScrollConsole.AddWait(2.5f);
		// One queued entry per screen row, so the count follows SHGUI.current.resolutionY.
		for (int i = 0; i < SHGUI.current.resolutionY; i++) {
			memoryRestoreScrollConsole.AddTextToQueue(
				LocalizationAccessHelperExtensions.T("piCyberSpace1_EFlowControlVariant_0.01."),
				0f, 'w', 0);
		}
		// Runs after the row entries are consumed; the rect goes in at the bottom of the view
		// stack, behind the other subviews.
		memoryRestoreScrollConsole.AddAction(delegate () {
			backgroundView.AddSubViewBottom(
				new SHGUIrect(0, 16, SHGUI.current.resolutionX, SHGUI.current.resolutionY, '0', '█', 2)
			);
			memoryRestoreScrollConsole.resetInputAxes = true;
		});
		// 128 entries, each from a fresh 40-character glitch string passed through HexString.
		for (int i = 0; i < 128; i++) {
			var statusText = new System.Text.StringBuilder();
			statusText.Append(StringScrambler.GetGlitchString(40));
			memoryRestoreScrollConsole.AddTextToQueue(
				HexString(statusText.ToString()),
				0.01f, 'w', 0);
		}
		// The last queued item closes the scene by killing the background view.
		memoryRestoreScrollConsole.AddAction (delegate (){if(backgroundView!=null){
				backgroundView.Kill();
			}
		});
		backgroundView.AddSubView(phoneChat);
		ImplementedAction(delegate () {
			return flow.LaunchSHGUIApp(backgroundView, true);
		}).OnStart(delegate(){
			CameraEffectsManager.Instance["BlackMenuIn"].Play();
		}).OnEnd(delegate(){
			CameraEffectsManager.Instance["BlackMenuIn"].Play(PlayMode.Reversed);
		});
		ExecuteFunction(delegate(){Crosshair2D.Instance.SetEnabled(false);});
	}
	/// <summary>
	/// Shows the filled brain art with a 25x10 framed background behind it. Phase one lasts 5 s; on
	/// each redraw, the cover is drawn with a fraction of 1 - progress, falling from 1 to 0. A 1 s
	/// empty phase follows, and KillOnFinish ends the timeline after it.
	/// </summary>
	void ShowOnlyBrain() {
		var textBrain = SHGUI.current.GetASCIIartByName("BrainFilled");
		var brainView = SHGUI.current.GetCenteredAsciiArt("BrainFilled", 32, 12);
		var drawBrainProgressTimeline = new SHGUIanimationtimeline() {
			KillOnFinish = true
		};
		drawBrainProgressTimeline.dontDrawViewsBelow = false;
		drawBrainProgressTimeline.AddSubViewBottom(brainView);
		var drawBrainProgressTimelinePhase = drawBrainProgressTimeline.NewPhase();
		// The cover has the same layout as the art, so it lines up when drawn at brainView's
		// position.
		var brainCover = PrepareCoverStringForASCIIArt(textBrain);
		var brainFrame = new SHGUIview();
		var brainFrameRound = new SHGUIframe(-1, -1, 25, 10);
		var brainBg = new SHGUIrect(0, 0, 25, 10, '0', SHGUI.NonBreakingSpace, 2);
		brainBg.AddSubView(brainFrameRound);
		brainFrame.AddSubView(brainBg);
		// The frame is added and aligned at phase start, because brainView's position is only read
		// here.
		drawBrainProgressTimelinePhase.OnStart(delegate() {
			brainView.PunchIn(-1);
			brainBg.PunchIn(0.7f);
			drawBrainProgressTimeline.AddSubViewBottom(brainFrame);
			brainFrame.x = brainView.x;
			brainFrame.y = brainView.y;
		}).OnRedraw(delegate() {
			SHGUI.current.DrawTextProgress(brainCover, brainView.x, brainView.y, '0', 1 - drawBrainProgressTimelinePhase.GetProgress(), 12);
		}).OnEnd(delegate() {
		}).EndAfter(5);
		var black = drawBrainProgressTimeline.NewPhase();
		black.EndAfter(1);
		ImplementedAction(delegate() {
			return flow.LaunchSHGUIApp(drawBrainProgressTimeline, true);
		}).OnStart(delegate () {
			CameraEffectsManager.Instance["BlackMenuIn"].Play();
		}).OnEnd(delegate () {
			CameraEffectsManager.Instance["BlackMenuIn"].Play(PlayMode.Reversed);
		});
		ExecuteFunction(delegate () { Crosshair2D.Instance.SetEnabled(false); });
	}
	/// <summary>
	/// Reveals the plain brain art shifted 4 columns left. A 5 s cover phase is followed by a 1 s
	/// pause and a 2 s phase that kills the art at fade speed 0.2. A localized multi-line chat and
	/// a 4 s popup come last.
	/// </summary>
	void DrawBrain() {
		var textBrain = SHGUI.current.GetASCIIartByName("Brain");
		var brainView = SHGUI.current.GetCenteredAsciiArt("Brain", 32, 12);
		brainView.x -= 4;
		var drawBrainProgressTimeline = new SHGUIanimationtimeline() {
			KillOnFinish = true
		};
		// Kept hidden while the cover animates; it is unhidden and punched in when the first phase
		// ends.
		brainView.hidden = true; 
		brainView.PunchIn(0);
		drawBrainProgressTimeline.AddSubViewBottom(brainView);
		var drawBrainProgressTimelinePhase = drawBrainProgressTimeline.NewPhase();
		var brainCover = PrepareCoverStringForASCIIArt(textBrain);
		drawBrainProgressTimelinePhase.OnRedraw(delegate () {
			SHGUI.current.DrawTextProgress(brainCover, brainView.x, brainView.y, '0', 1 - drawBrainProgressTimelinePhase.GetProgress(), 12);
		}).OnEnd(delegate () {
			brainView.hidden = false;
			brainView.PunchIn(0);
		}).EndAfter(5);
		var black = drawBrainProgressTimeline.NewPhase();
		black.EndAfter(1);
		var disolve = drawBrainProgressTimeline.NewPhase();
		disolve.OnEnd(delegate () {
			brainView.overrideFadeOutSpeed = 0.2f;
			brainView.Kill();
		}).EndAfter(2);
		var chat = LocalizationAccessHelperExtensions.ListT("piCyberSpace1_EFlowControlVariant_0.04.YOU_CAME_BACK__WE_COULD_USE_SOMEONE").ToArray();
		var chatTimeline = drawBrainProgressTimeline.AddMultiChatPhase(chat, false);
		// Declared outside the phase so OnEnd can kill the popup created in OnStart.
		SHGUIguruchatwindow popup = null;
		var wannaMakeChange = drawBrainProgressTimeline.NewPhase();
		wannaMakeChange.OnStart(delegate () {
			string text = LocalizationAccessHelperExtensions.T("piCyberSpace1_EFlowControlVariant_0.05.WE_WILL_TEACH_YOU");
			popup = new SHGUIguruchatwindow();
			popup.showInstructions = false;
			popup.SetAlign(SHAlign.Center);
			popup.SetContent("^Fr^Cr^M2" + text);
			popup.PunchIn(1f);
			popup.x = SHGUI.current.GetCenterX(text);
			popup.y = SHGUI.current.GetCenterY()-1;
			drawBrainProgressTimeline.AddSubView(popup);
		}).OnEnd(delegate () {
			popup.Kill();
		}).EndAfter(4);
		RunSHApp(drawBrainProgressTimeline);
	}
	/// <summary>
	/// Builds a mask of the same length and line layout as the art: newlines and spaces are kept,
	/// every other character becomes SHGUI.NonBreakingSpace. For example, "ab c\nd" gives NBSP,
	/// NBSP, space, NBSP, newline, NBSP. An empty input gives an empty string; a null input throws
	/// on .Length.
	/// </summary>
	string PrepareCoverStringForASCIIArt(string asciiArt) {
		var cover = new System.Text.StringBuilder();
		for (int ch = 0; ch < asciiArt.Length; ch++) {
			if (asciiArt[ch] == '\n') {
				cover.Append('\n');
			} else if (asciiArt[ch] == ' ') {
				cover.Append(' ');
			} else {
				cover.Append(SHGUI.NonBreakingSpace);
			}
		}
		return cover.ToString();
	}
}
