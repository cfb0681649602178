/*
 * Builds scripted console scenes by queueing phases on a shared SHGUIanimationtimeline. Each
 * public Add, Start or End method appends one or more phases: a phase's OnStart adds or drives a
 * view, and its end condition or delay decides when the next phase begins. InitTimeline or
 * InitPyramidApproaching must run first, because they create the timeline. InitTimeline also
 * creates the scrambled background that fast-forwarders use as their popup canvas. The multichat
 * and speak-lab phases read their stored instance when they run, while the voices helpers capture
 * it when they are queued. Scenes usually end with AddNextLevelPhase, which hands off to the next
 * level.
 */
using System;
using System.Collections.Generic;
using Utilities;
using UnityEngine;
using Utilities.CameraEffects;
using Assets.Scripts.Utilities;
using Random = UnityEngine.Random;

public class ApproachingBase : ConsoleScriptBase
{
    /// <summary>
    /// Recorded-text animation used by InitPyramidApproaching, first to record frames and then
    /// replaced by a looping copy inside a phase.
    /// </summary>
    protected APPplayrecordedtext tease;
    /// <summary>
    /// Frames taken from the first tease so the phase can rebuild a fresh looping tease from them.
    /// </summary>
    protected List<TextFrame> recordedFrames;
    protected SHGUIanimationtimeline timeline;
    /// <summary>
    /// Full-screen scrambled rect created by InitTimeline; fast-forwarders draw their skip popups
    /// on it and AddConsole parents its views to it, so it must exist before those calls.
    /// </summary>
    protected SHGUIscrambrect scrambBackground;
    /// <summary>
    /// Assigned only when the StartMultiChatSequence phase starts, so it stays null until the
    /// timeline reaches that phase.
    /// </summary>
    protected APPmultichat lastMultiChat;
    APPvoices lastVoices;
    protected APPspeaklab lastSpeakLab;

    /// <summary>
    /// Turns off both the UI and standard cameras before Start runs; the null check lets scenes
    /// without a camera manager load without error.
    /// </summary>
    void Awake()
    {
        if (CameraManager.Instance != null) 
        {
            CameraManager.Instance.UICamera.enabled = false;
            CameraManager.Instance.StandardCamera.enabled = false;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    #region TALKH'2
    /*
        This code pushes the user through a "talk to machine" sequence.
    */
    public SHGUIchatpositioner AddTalkingToMachinePhase(string content, bool interactive = true, int width = 22, float endingDelay = 0.5f)
    {
        // The fast-forwarder targets the chat positioner and shows its skip popups on
        // scrambBackground, so InitTimeline must have run first.
        var chatPos = GetCenteredChatWindow(content, interactive, width);
        chatPos.AddSubView(new SHGUIfastforwarder().
            SetViewToFastForward(chatPos).SetCanvasForPopups(scrambBackground).SetStandardSkipPopups());

        // The chat phase ends as soon as the chat finishes or begins fading out, and then kills
        // it; the next phase is a fixed pause of endingDelay seconds before anything queued
        // afterwards.
        timeline.NewPhase().
            OnStart(() => { timeline.AddSubView(chatPos); }).
            OnEnd(()  => { chatPos.Kill(); }).
            EndCondition(() => { return chatPos.chat.finished || chatPos.fadingOut; });
            

        
        timeline.NewPhase().
            EndAfter(endingDelay);

        // Returned before any phase has run, so the caller can still adjust the chat before it
        // appears.
        return chatPos;
    }

    /// <summary>
    /// Shows a framed one-line message near screen center for a fixed number of seconds, optionally
    /// inside a blinking view.
    /// </summary>
    public void AddTalkingToMachinePhaseInstant(string content, char color, char framecolor, float delay, bool blinking = false)
    {
        SHGUIview view;
        if (blinking)
        {
            view = new SHGUIblinkview(0.2f);
        }
        else
        {
            view = new SHGUIview();
        }
        // The box is content.Length + 3 wide and 2 high; for a 5-character message that gives a
        // width of 8.
        view.AddSubView(new SHGUIrect(0, 0, content.Length + 3, 2, '0', ' ', 2));
        view.AddSubView(new SHGUIframe(0, 0, content.Length + 3, 2, framecolor));
        view.AddSubView(new SHGUItext(content, 2, 1, color));

        view.AddSubView(new SHGUIfastforwarder().
            SetViewToFastForward(view).SetCanvasForPopups(scrambBackground).SetStandardSkipPopups());
        // Shifts left by half the text length plus 3 to roughly center the box; for a 5-character
        // message, integer division gives 2, so x = centerX - 5.
        view.x = SHGUI.current.GetCenterX("") - content.Length / 2 - 3;
        view.y = SHGUI.current.GetCenterY() - 1;

        // This phase ends only on time; the attached fast-forwarder can speed it up, but the end
        // is still EndAfter(delay).
        timeline.NewPhase().
            OnStart(() => { timeline.AddSubView(view); }).
            OnEnd(() => { view.Kill(); }).
            EndAfter(delay);
    }
    #endregion
    #region MULTICHAT

    /// <summary>
    /// The multichat is created inside the phase, not at queue time, so chats queued afterwards
    /// must not touch it before this phase has started.
    /// </summary>
    public void StartMultiChatSequence()
    {
        timeline.NewPhase().
            OnStart(() =>
        {
            lastMultiChat = new APPmultichat();
            timeline.AddSubView(lastMultiChat);
        }).
            EndInstantly();
    }

    /// <summary>
    /// The chat window is built now, but it is only inserted into the multichat when the phase
    /// starts; listPosition is passed through unchanged, -1 included.
    /// </summary>
    public void AddChatToMultiChat(string chatContent, bool interactive, int listPosition = -1, int width = 22)
    {
        var chat = GetChatWindow(chatContent, interactive, width);

        timeline.NewPhase().
            OnStart(() =>
            {
                // Resolved when the phase runs, so it targets the multichat created by the most
                // recent StartMultiChatSequence phase that has already started.
                var multichat = GetLastMultichat();
                multichat.AddChatElement(chat, listPosition);
            }).
            EndCondition(() => { return chat.finished || chat.fadingOut; });
    }

    public APPmultichat GetLastMultichat()
    {
        return lastMultiChat;
    }

    /// <summary>
    /// Kills the multichat but leaves lastMultiChat pointing at the dead view.
    /// </summary>
    public void EndMultiChatSequence()
    {
        timeline.NewPhase().
            OnStart(() =>
        {
            var multichat = GetLastMultichat();
            multichat.Kill();
        }).
            EndInstantly();
    }
    #endregion

    #region VOICES
    /// <summary>
    /// Next line slot and scroll target for the simple-positioning helpers; both start at 10 and
    /// StartVoicesSequence resets them.
    /// </summary>
    int simpleVoicesPosition = 10;
    float simpleVoicesCenter = 10;

    public void StartVoicesSequence()
    {
        // Created at queue time, unlike the multichat; later voices helpers copy lastVoices when
        // they are called. Each one therefore targets the sequence most recently started in call
        // order, which lets two sequences be queued back to back.
        lastVoices = new APPvoices();
        APPvoices voices = lastVoices;
        simpleVoicesPosition = 10;
        simpleVoicesCenter = 10;
        timeline.NewPhase().
            OnStart(() =>
        {
            timeline.AddSubView(voices);
        }).
            EndInstantly();
    }

    public void AddScrollInstructionToVoices(float scrollPosition, bool instant = false)
    {
        APPvoices voices = lastVoices;
        timeline.NewPhase().
            OnStart(() => { voices.ScrollToPosition(scrollPosition, instant); }).
            EndInstantly();
    }

    public void AddChatToVoices(string chatContent, bool interactive, int position = -1, float delay = -1)
    {
        APPvoices voices = lastVoices;
        var phase = timeline.NewPhase().
            OnStart(() =>
        {
            voices.DisplayContentAtPosition(chatContent, interactive, position);
        });
        // A positive delay gives a timed phase; the default -1, or 0, makes the phase wait until
        // the voices view reports it is finished.
        if (delay > 0)
        {
            phase.EndAfter(delay);
        }
        else
        {
            phase.EndCondition(() => { return voices.IsFinished(); });
        }
    }

    public void ResetVoicesSimplePositioning()
    {
        APPvoices voices = lastVoices;
        // The center is read at queue time, so this jumps instantly to the scroll value current in
        // call order, not at run time.
        float center = simpleVoicesCenter;
        timeline.NewPhase().
            OnStart(() =>
        {
            voices.ScrollToPosition(center, true);
        });
    }

    /// <summary>
    /// Each call takes the next slot and moves the scroll target down half a line. After
    /// StartVoicesSequence, the first call shows at position 10 scrolled to 10, and the second at
    /// 11 scrolled to 10.5.
    /// </summary>
    public int AddChatToVoicesSimplePositioning(string chatContent, bool interactive, float delay = -1, int writingSpeed = -1)
    {
        APPvoices voices = lastVoices;
        float center = simpleVoicesCenter;
        int position = simpleVoicesPosition;
        var phase = timeline.NewPhase().
            OnStart(() =>
        {
            voices.ScrollToPosition(center);
            var chatPos = voices.DisplayContentAtPosition(chatContent, interactive, position);
            // A writingSpeed of -1 keeps the window's default; the null check covers
            // DisplayContentAtPosition returning no positioner.
            if (chatPos != null && writingSpeed != -1)
            {
                chatPos.chat.textElement.writingSpeed = writingSpeed;
            }
        });
        
        // The counters advance at queue time, not when the phase runs, so slot numbers follow the
        // order of calls.
        simpleVoicesPosition++;
        simpleVoicesCenter+=0.5f;
        if (delay > 0)
        {
            phase.EndAfter(delay);
        }
        else
        {
            phase.EndCondition(() => { return voices.IsFinished(); });
        }

        // The returned slot can be passed to WaitForVoicesPositionToEnd.
        return position;
    }

    public void WaitForVoicesToEnd()
    {
        APPvoices voices = lastVoices;
        timeline.NewPhase().
            EndCondition(() => { return voices.IsFinished(); });
    }

    public void WaitForVoicesPositionToEnd(int position)
    {
        APPvoices voices = lastVoices;
        timeline.NewPhase().
            EndCondition(() => { return voices.IsPositionFinished(position); });
    }

    public void EndVoicesSequence()
    {
        // Kills the captured instance; the positioning counters keep their values until the next
        // StartVoicesSequence.
        APPvoices voices = lastVoices;
        timeline.NewPhase().
            OnStart(() =>
            {
                voices.Kill();
            }).
            EndInstantly();
    }

    #endregion

    #region UTILITIES
    
    public SHGUIchatpositioner GetCenteredChatWindow(string chatContent, bool interactive, int width = 22)
    {
        // Placed one column left of the screen's center X and on its center Y.
        var chatPos = new SHGUIchatpositioner(SHGUIchatposition.Center);
        chatPos.x = SHGUI.current.GetCenterX("") - 1;
        chatPos.y = SHGUI.current.GetCenterY();
        var chat = new SHGUIguruchatwindow();
        chat.SetAlign(SHAlign.Center);
        if (interactive)
        {
            chat.SetInteractive();
        }
        chat.SetWidth(width);
        chat.SetContent(chatContent);
        chat.SetLabel("");
        // Key instructions are shown only for interactive chats.
        chat.showInstructions = interactive;
        chatPos.AddChat(chat);
        return chatPos;
    }

    /// <summary>
    /// Same setup as GetCenteredChatWindow, but returns the bare window at the origin, so a
    /// container such as the multichat can place it.
    /// </summary>
    public SHGUIguruchatwindow GetChatWindow(string chatContent, bool interactive, int width = 22)
    {
        var chat = new SHGUIguruchatwindow();
        chat.SetAlign(SHAlign.Center);
        if (interactive)
        {
            chat.SetInteractive();
        }
        chat.SetWidth(width);
        chat.SetContent(chatContent);
        chat.SetLabel("");
        chat.showInstructions = interactive;
        chat.x = 0;
        chat.y = 0;
        return chat;
    }

    /// <summary>
    /// Must precede every other Add method. It plays the black menu-in effect, puts a fresh
    /// timeline on top, and turns off its quitting and skipping.
    /// </summary>
    public void InitTimeline()
    {
        CameraEffectsManager.Instance["BlackMenuIn"].Play();
        timeline = new SHGUIanimationtimeline();
        SHGUI.current.AddViewOnTop(timeline);
        timeline.allowQuitting = false;
        timeline.allowSkipping = false;

        // Created now so fast-forwarders built by later calls can reference it, but it joins the
        // timeline only when the first phase starts; AddSubViewBottom keeps it beneath later
        // views.
        scrambBackground = new SHGUIscrambrect(0, 0, SHGUI.current.resolutionX, SHGUI.current.resolutionY);
        timeline.NewPhase().
            OnStart(() => {
                scrambBackground.PunchIn();
                timeline.AddSubViewBottom(scrambBackground);
            }).
            EndInstantly();

        // The camera fade-in is queued right after the background phase.
        StandardApproachingFadeIn();
    }

    public void AddWait(float wait)
    {
        // An otherwise empty view that only carries a fast-forwarder, so the wait can be sped up;
        // it is killed when the phase ends.
        var panopop = new SHGUIview();
        panopop.AddSubView(new SHGUIfastforwarder().SetViewToFastForward(panopop).SetCanvasForPopups(scrambBackground).SetStandardSkipPopups());

        timeline.NewPhase().
            OnStart(() => { timeline.AddSubView(panopop); }).
            OnEnd(() => { panopop.Kill(); }).
            EndAfter(wait);
    }

    public APPscrollconsole AddConsole()
    {
        var console = new APPscrollconsole();
        int W = 30;
        int H = 10;
        // Centers a 30x10 console on a 64x24 grid: X = (64 - 30) / 2 = 17 and Y = (24 - 10) / 2 =
        // 7.
        int X = (64 - W) / 2;
        int Y = (24 - H) / 2;
        // The rect receives the end corner X + W, Y + H (47, 17), while the frame below receives
        // the size W, H.
        var back = new SHGUIrect(X, Y, X + W, Y + H, '0', ' ', 2);

        timeline.NewPhase().
            OnStart(() =>
            {
                console.maxlines = 10;
                console.killBelowThisY = 0;
                console.x = X;
                console.y = Y;
                console.maxlines = H;
                // Drawn at -1, -1 relative to the console so the frame sits one cell outside the
                // text area.
                console.AddSubView(new SHGUIframe(-1, -1, W, H, 'z'));
                console.AddSubView(new SHGUItext("any key to fast forward", 28, 10, 'z').GoFromRight());

                // Both are parented to scrambBackground rather than the timeline, so OnEnd has to
                // kill them explicitly.
                scrambBackground.AddSubView(back);
                scrambBackground.AddSubView(console);

                // Keeps the console alive when its queue empties, so the phase's end condition
                // decides when it goes.
                console.killOnEmptyQueue = false;
                console.resetInputAxes = false;
            }).
            OnUpdate(() =>
            {
                // Holding the right bumper, the right trigger past half, the action button or the
                // left mouse button fast-forwards the console and sets the background's moveDelay
                // to -1 for that frame.
                if (InControl.InputManager.ActiveDevice.RightBumper.IsPressed || InControl.InputManager.ActiveDevice.RightTrigger > 0.5f ||
                    InControl.InputManager.ActiveDevice.Action1.IsPressed || Input.GetMouseButton(0))
                {
                    if (console != null)
                    {
                        console.FastForward();
                        scrambBackground.moveDelay = -1;
                    }
                }
            }).
            OnEnd(() => { console.Kill(); if (back != null) { back.Kill(); } }).
            EndCondition(() =>
            {
                // The phase ends once the console has drained its queue and finished writing.
                bool a = console.isEmptyAndFinished;
                bool b = false;
                return a || b;
            });

        return console;
    }

    /// <summary>
    /// Sets the background's moveDelay to 0.016, clears text, and launches an opaque-filling
    /// AppHotswitch with the scramble-out sound. After 0.5 s it turns the background on, stores
    /// "TerminalIn" as the menu start interpolator, and launches the next level. The phase lasts
    /// 1.5 s, so that callback fires while the phase is still running.
    /// </summary>
    public void AddNextLevelPhase()
    {
        timeline.NewPhase().
        OnStart(() =>
        {
            scrambBackground.moveDelay = 0.016f;
            TextManager.THIS.Clear();
            AppHotswitch appSwitch = SHGUI.current.LaunchAppByName("AppHotswitch") as AppHotswitch;
            appSwitch.IsFilling = true;
            appSwitch.SetFillWithTransparency(false);
            appSwitch.dontDrawViewsBelow = false;
            appSwitch.PlayScrambleOutSound();

            DelayedInvokeMarshal.Instance.Enqueue(() =>
            {
                SHGUI.current.TurnBackgroundOn();
                TextManager.THIS.Clear();
                SaveManager.Instance.SetValue("menuStartInterpolator", "TerminalIn");
                SHGUI.current.LaunchLevelViaApp(LevelSetup.GetNextLevelInfo(), float.MaxValue);
            }, 0.5f);
        }).
        EndAfter(1.5f);
    }

    public void EndApproachingConsole(APPscrollconsole console)
    {
    }

    /// <summary>
    /// Builds its own timeline instead of calling InitTimeline. It runs a 1 s phase that starts a
    /// looping tease over a scrambled background, then a 4 s glowing phrase, then the same hand-off
    /// as AddNextLevelPhase.
    /// </summary>
    public void InitPyramidApproaching(string phrase = "APPROACHING")
    {
        CameraEffectsManager.Instance["BlackMenuIn"].Play();
        // This first tease only records frames from the localized text; the phase below builds the
        // looping tease from those frames.
        tease = new APPplayrecordedtext(LocalizationAccessHelperExtensions.T ("ApproachingBase.01.TUNNELSPIPIRAMIDATEASE"));
        tease.Duration = 12f;
		recordedFrames = tease.GetRecordedFrames ();

        timeline = new SHGUIanimationtimeline();
        SHGUI.current.AddViewOnTop(timeline);

        // This local shadows the field, so the background made here is never stored in
        // scrambBackground.
        SHGUIscrambrect scrambBackground = null;

        timeline.NewPhase().
            OnStart(() => {
                scrambBackground = new SHGUIscrambrect(0, 0, SHGUI.current.resolutionX, SHGUI.current.resolutionY);
                scrambBackground.PunchIn();
                timeline.AddSubViewBottom(scrambBackground);
				tease = new APPplayrecordedtext(recordedFrames);
                tease.Duration = 10f;
                tease.IgnoreWhite = true;
                tease.overrideFadeInSpeed = 0.5f;
                tease.overrideFadeOutSpeed = 0.5f;
                tease.loop = true;
                timeline.AddSubView(tease);
            }).
            EndAfter(1f);

        AddTextPhaseLow(4f, phrase);

        timeline.NewPhase().
            OnStart(() => {
                TextManager.THIS.Clear();
                AppHotswitch appSwitch = SHGUI.current.LaunchAppByName("AppHotswitch") as AppHotswitch;
                appSwitch.IsFilling = true;
                appSwitch.SetFillWithTransparency(false);
                appSwitch.dontDrawViewsBelow = false;
                appSwitch.PlayScrambleOutSound();

                DelayedInvokeMarshal.Instance.Enqueue(() => {
                    SHGUI.current.TurnBackgroundOn();
                    TextManager.THIS.Clear();
                    SaveManager.Instance.SetValue("menuStartInterpolator", "TerminalIn");
                    SHGUI.current.LaunchLevelViaApp(LevelSetup.GetNextLevelInfo(), float.MaxValue);
                }, 0.5f);
            }).
            EndAfter(1.5f);

        // Added directly rather than in a phase, so this non-filling AppHotswitch appears at once,
        // at queue time, above the timeline.
        AppHotswitch appSwitch2 = new AppHotswitch();
        appSwitch2.IsFilling = false;
        appSwitch2.SetFillWithTransparency(false);
        appSwitch2.dontDrawViewsBelow = false;
        appSwitch2.PlayScrambleOutSound();
        SHGUI.current.AddViewOnTop(appSwitch2);
    }

    private void AddTextPhase(float time, string content, bool clickthrough = false)
    {
        var container = new SHGUIview();
        // Centers the text by half its length; with a resolution width of 64 and a 5-character
        // string, x = 32 - 2 = 30.
        container.x = SHGUI.current.resolutionX / 2 - content.Length / 2;
		container.y = SHGUI.current.resolutionY / 2 - 1;
        container.AddSubView(new SHGUItext(content, 0, 0, 'w'));

        timeline.NewPhase().
            OnStart(() => { timeline.AddSubView(container); }).
            OnEnd(() => { container.Kill(); }).
            EndAfter(time);
    }

    private void AddTextPhaseLow(float time, string content, bool clickthrough = false)
    {
        var container = new SHGUIview();
        // The low variant sits two rows below center and one column further right than
        // AddTextPhase. It uses glow text that lasts for the phase time and is drawn only on black
        // cells.
        container.x = SHGUI.current.resolutionX / 2 - content.Length / 2 + 1;
        container.y = SHGUI.current.GetCenterY() + 2;
        container.AddSubView(new SHGUIglowtext(content, 0, 0, 'w', time, 0).SetDrawOnlyOnBlack(true));

        timeline.NewPhase().
            OnStart(() => { timeline.AddSubView(container); }).
            OnEnd(() => { container.Kill(); }).
            EndAfter(time);
    }

#endregion
    #region SPEAKLAB
    public void InitSpeakLab(float delay = 1f)
    {
        lastSpeakLab = new APPspeaklab();
        // The lab is attached immediately rather than in a phase, so it is present from the first
        // frame; the phase below is only a delay. Needs the timeline from InitTimeline.
        timeline.AddSubView(lastSpeakLab);
        timeline.NewPhase().
            EndAfter(delay);
    }

    public void AddPrompterToSpeakLab(string content) {
        // Each speak-lab step starts one element and holds the timeline until the lab reports its
        // last view complete.
        timeline.NewPhase().
            OnStart(() =>  { lastSpeakLab.AddPrompter(content); }).
            EndCondition(() => { return lastSpeakLab.IsLastViewComplete(); });
    }

    public void AddChatToSpeakLab(string content, bool interactive) {
        timeline.NewPhase().
            OnStart(() =>  { lastSpeakLab.AddChat(content, interactive); }).
            EndCondition(() => { return lastSpeakLab.IsLastViewComplete(); });
    }

    public void AddChoiceToSpeakLab (Action onYes, Action onNo) {
		timeline.NewPhase ().
			OnStart (
				() => {
					// onYes and onNo are handed to the choice view, which decides when to call
					// them.
					lastSpeakLab.AddSpoilerChoice()
								.SetOnYes (onYes)
								.SetOnNo (onNo);
				})
			.EndCondition (() => {
				return lastSpeakLab.IsLastViewComplete ();
			});
	}

    public void AddClearToSpeakLab(float openingSpeedAfterwards = 16f) {
        // Clears the lab, which then reopens at openingSpeedAfterwards (16 by default).
        timeline.NewPhase().
            OnStart(() => { lastSpeakLab.ClearViews(openingSpeedAfterwards); }).
            EndCondition(() => { return lastSpeakLab.IsLastViewComplete(); });
    }

    public void EndSpeakLab() {
        // Clears the lab at speed 16 and then waits a fixed second, without checking completion.
        timeline.NewPhase().
            OnStart(() => { lastSpeakLab.ClearViews(16f); }).
            EndAfter(1f);
    }
    #endregion

    public void StandardApproachingFadeIn()
    {
        // An instant phase with FadeIn(0), skipped when no camera manager exists.
        timeline.NewPhase().OnStart(() => {
            if (CameraManager.Instance != null)
            {
                CameraManager.Instance.FadeIn(0);
            }
        }).
           EndInstantly();
    }
}
