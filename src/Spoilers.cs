/*
 * Runs a spoiler tease through one SHGUIanimationtimeline. Its phases are appended in this order:
 * a text phase, a looping recorded-text tease, three goal captions, a yes/no choice, an ASCII
 * spoilers console, a "don't care" caption, a pause, a final-test caption and a phase that
 * launches the next level. The No handler of the choice changes two phases by name, so those names
 * must match the SetName calls. Phase callbacks share fields and captured locals instead of
 * passing values. GoalTimeline and SpoilersTimeline build other flows from the same helpers.
 */
using Assets.Scripts.Utilities;
using System.Collections.Generic;
using UnityEngine;
using Utilities.CameraEffects;

public class Spoilers : ConsoleScriptBase
{
    /// <summary>
    /// Scroll console used by the spoilers phase, whose end condition polls isEmptyAndFinished, and
    /// by the No handler in AddChoice and by AddScrambleConsole.
    /// </summary>
    APPscrollconsole console;
    /// <summary>
    /// Assigned in SpoilersTimeline before AddChoice runs, because the No handler in AddChoice
    /// kills it along with console.
    /// </summary>
    SHGUIview doYouReally;

    SHGUIview piPyraView;
    /// <summary>
    /// Phases that start the tease reassign it; recordedFrames holds the frames taken once from the
    /// first instance, so each later instance is built from the same frames.
    /// </summary>
    APPplayrecordedtext tease;
    List<TextFrame> recordedFrames;

    SHGUIanimationtimeline timeline;

    // Use this for initialization
    void Start()
    {
        CameraEffectsManager.Instance["BlackMenuIn"].Play();
        CreateTimeline();
    }

    void CreateTimeline()
    {
        timeline = new SHGUIanimationtimeline();
        // This first instance only supplies recorded frames; the next phase builds a new looping
        // instance from them when it starts.
        tease = new APPplayrecordedtext(LocalizationAccessHelperExtensions.T("Spoilers.01.TUNNELSPIPIRAMIDATEASE"));
        recordedFrames = tease.GetRecordedFrames();

        AddTextPhase(3, LocalizationAccessHelperExtensions.T("Spoilers.02.YOU_ARE_READY_TO_PERFORM_A_REAL"));

        timeline.NewPhase()
            .OnStart(() =>
            {
                tease = new APPplayrecordedtext(recordedFrames);
                tease.Duration = 12;
                tease.overrideFadeInSpeed = 0.1f;
                tease.overrideFadeOutSpeed = 0.5f;
                tease.loop = true;
                timeline.AddSubView(tease);
            })
            .EndAfter(3f);

        // v is shared by the three caption phases: each OnStart assigns a new view, and its OnEnd
        // kills that same view before the next phase reassigns it.
        SHGUIview v = null;
        timeline.NewPhase()
            .OnStart(() =>
            {
                v = new SHGUIview();

                string goal = LocalizationAccessHelperExtensions.T("Spoilers.03.THIS_IS_YOUR_GOAL");

                // Centres the caption with integer division: for resolutionX 64 and a 17-character
                // goal, x = 32 - 8 + 1 = 25.
                v.x = SHGUI.current.resolutionX / 2 - goal.Length / 2 + 1;
                v.y = SHGUI.current.resolutionY / 2 + 1;

                v.AddSubView(new SHGUIglowtext(goal, 0, 0, 'w', 3).SetEffectSizeUp(16).SetDrawOnlyOnBlack(true).SetHighIntensity());
                timeline.AddSubView(v);
            })
            .OnEnd(() =>
            {
                v.Kill();
            })
            .EndAfter(3);

        timeline.NewPhase()
            .OnStart(() =>
            {
                v = new SHGUIview();

                string first = LocalizationAccessHelperExtensions.T("Spoilers.04.WE_NEED_TO_REACH");
                string second = LocalizationAccessHelperExtensions.T("Spoilers.05.THE_PYRAMID_CORE");

                v.x = SHGUI.current.resolutionX / 2 - first.Length / 2 + 1;
                v.y = SHGUI.current.resolutionY / 2 + 1;

                v.AddSubView(new SHGUIglowtext(first, 0, 0, 'w', 3).SetEffectSizeUp(16).
                    SetEffectStartDown(2).
                    SetDrawOnlyOnBlack(true).SetHighIntensity());
                v.AddSubView(new SHGUItext(second, 0, 1));

                timeline.AddSubView(v);
            })
            .OnEnd(() =>
            {
                v.Kill();
            })
            .EndAfter(3);

        timeline.NewPhase()
            .OnStart(() =>
            {
                v = new SHGUIview();

                string first = LocalizationAccessHelperExtensions.T("Spoilers.06.YOU_NEED_TO_GET_INTO");
                string second = LocalizationAccessHelperExtensions.T("Spoilers.07.THE_PYRAMID_CORE");

                v.x = SHGUI.current.resolutionX / 2 - first.Length / 2 + 1;
                v.y = SHGUI.current.resolutionY / 2 + 1;

                v.AddSubView(new SHGUItext(first));
                v.AddSubView(new SHGUIglowtext(second, 0, 1, 'w', 3).SetEffectSizeUp(16).
                    SetEffectStartUp(2).
                    SetDrawOnlyOnBlack(true).SetHighIntensity());

                timeline.AddSubView(v);
            })
            .OnEnd(() =>
            {
                v.Kill();
            })
            .EndAfter(3);

        // Stops the looping tease after the three captions, leaving a 0.5 gap before the choice.
        timeline.NewPhase()
            .OnStart(() =>
            {
                tease.Kill();
            })
            .EndAfter(0.5f);

        SHGUIchoice choice = null;
        timeline.NewPhase()
            .OnStart(() =>
            {
                choice = new SHGUIchoice(LocalizationAccessHelperExtensions.T("Spoilers.08.DO_YOU_WANT_MORE_MOTIVATION"), 32, 10);
                choice.SetOnYes(() =>
                {
                    choice.Kill();
                });
                // No registers an empty start handler and an always-true end condition on
                // spoilersPhase, sets the duration of dontWantPhase to zero, and then closes the
                // choice. Yes only closes the choice and leaves both phases as they were built.
                choice.SetOnNo(() =>
                {
                    timeline.GetPhaseByName("spoilersPhase")
                    .OnStart(() =>
                    {
                    })
                    .EndCondition(() =>
                    {
                        return true;
                    });
                    timeline.GetPhaseByName("dontWantPhase").SetDuration(0);

                    choice.Kill();
                });
                timeline.AddSubView(choice);
            })
            .EndCondition(() =>
            {
                // Ends once choice.remove is true; both answer handlers call choice.Kill().
                bool value = true;
                return choice.remove == value;
            })
            .OnEnd(() =>
            {
                timeline.RemoveView(choice);
            });

        timeline.NewPhase()
            .OnStart(() =>
            {
                console = new APPscrollconsole();
                console.AddWait(0.5f);
                // This phase has no fixed duration and ends only when console.isEmptyAndFinished
                // becomes true.
                AsciiArtLineByLine(console, LocalizationAccessHelperExtensions.T("Spoilers.09.SPOILERS"), 0.00001f, 'z', false);
                timeline.AddSubView(console);
            })
            .EndCondition(() =>
            {
                bool value = true;
                return console.isEmptyAndFinished == value;
            })
            .SetName("spoilersPhase");

        AddYouDontCarePhase();
        timeline.NewPhase().EndAfter(1);

        // Names this phase finalTest; specialFX keeps its default, so the caption uses glow text.
        AddTextPhase(3, LocalizationAccessHelperExtensions.T("Spoilers.10.YOUR_FINAL_TEST_BEGINS_NOW"), false, "finalTest");

        NextLevelPhase();

        // The timeline is added on top of the view stack, not to the queue, and the
        // non-interactive, non-filling hotswitch effect is added on top after it.
        SHGUI.current.AddViewOnTop(timeline);

        AppHotswitch cameraEffect = new AppHotswitch();
        cameraEffect.IsFilling = false;
        cameraEffect.SetFillWithTransparency(false);
        cameraEffect.dontDrawViewsBelow = false;
        cameraEffect.PlayScrambleOutSound();
        cameraEffect.interactable = false;
        SHGUI.current.AddViewOnTop(cameraEffect);
    }

    /// <summary>
    /// Alternative flow that queues, rather than overlays, a fresh timeline: tease, four-second
    /// goal caption, tease kill, final-test caption and next-level phase. It reassigns tease,
    /// recordedFrames and timeline, so it must not run alongside CreateTimeline.
    /// </summary>
    void GoalTimeline()
    {
        tease = new APPplayrecordedtext(LocalizationAccessHelperExtensions.T("Spoilers.01.TUNNELSPIPIRAMIDATEASE"));
        recordedFrames = tease.GetRecordedFrames();

        timeline = new SHGUIanimationtimeline();
        SHGUI.current.AddViewToQueue(timeline);

        timeline.NewPhase()
            .OnStart(() =>
            {
                tease = new APPplayrecordedtext(recordedFrames);
                tease.Duration = 10;
                tease.overrideFadeInSpeed = 0.5f;
                tease.overrideFadeOutSpeed = 0.5f;
                tease.loop = true;
                timeline.AddSubView(tease);
            })
            .EndAfter(3f);


        AddTextPhase(4, LocalizationAccessHelperExtensions.T("Spoilers.12.THIS_IS_YOUR_GOAL"));
        timeline.NewPhase()
            .OnStart(() =>
            {
                tease.Kill();
            })
            .EndAfter(1.5f);

        AddTextPhase(3, LocalizationAccessHelperExtensions.T("Spoilers.14.YOUR_FINAL_TEST_BEGINS_NOW"));

        NextLevelPhase();
    }

    /// <summary>
    /// Queue-based flow: shows a hotswitch effect that is killed after a delay of 1, then queues
    /// the choice, the scrambled spoiler console and a temp caption, in that order. console and
    /// doYouReally are assigned before AddChoice so its No handler can kill them.
    /// </summary>
    void SpoilersTimeline()
    {
        AppHotswitch cameraEffect = new AppHotswitch();
        cameraEffect.IsFilling = false;
        cameraEffect.SetFillWithTransparency(false);
        cameraEffect.dontDrawViewsBelow = false;
        cameraEffect.PlayScrambleOutSound();
        SHGUI.current.AddViewOnTop(cameraEffect);

        DelayedInvokeMarshal.Instance.Enqueue(() =>
        {
            cameraEffect.KillInstant();
        }, 1, true);

        console = new APPscrollconsole();
        doYouReally = new SHGUItempview(3);

        AddChoice();
        AddScrambleConsole();

        string message = LocalizationAccessHelperExtensions.T("Spoilers.15.IF_YOU_REALLY_WANT_TO_KNOW_YOU");
        // Centres the message on column 32; a 20-character message starts at column 22.
        doYouReally.AddSubView(new SHGUItext(message, 32 - message.Length / 2, 11));
        SHGUI.current.AddViewToQueue(doYouReally);
    }

    /// <summary>
    /// Wraps the yes/no choice in a container view. Yes kills only the container; No also kills
    /// console and doYouReally.
    /// </summary>
    void AddChoice()
    {
        SHGUIview vvvv = new SHGUIview();

        SHGUIchoice qq = new SHGUIchoice(LocalizationAccessHelperExtensions.T("Spoilers.16.DO_YOU_WANT_TO_KNOW_WHAT_YOU_ARE"));
        qq.SetOnYes(() =>
        {
            vvvv.Kill();
        });
        qq.SetOnNo(() =>
        {
            vvvv.Kill();
            console.Kill();
            doYouReally.Kill();
        });
        vvvv.AddSubView(qq);

        SHGUI.current.AddViewToQueue(vvvv);
    }

    void AddScrambleConsole()
    {
        console.AddWait(0.5f);
        AsciiArtLineByLine(console, LocalizationAccessHelperExtensions.T("Spoilers.09.SPOILERS"), 0.00001f, 'z', false);
        SHGUI.current.AddViewToQueue(console);
    }

    /// <summary>
    /// Appends a 5-second phase named dontWantPhase that shows a centred caption one row above the
    /// middle. The view is built now and is added to the timeline only when the phase starts.
    /// </summary>
    void AddYouDontCarePhase()
    {
        float time = 5;

        string firstpassage = LocalizationAccessHelperExtensions.T("Spoilers.18.I_DON_T_THINK_YOU_CARE_TO_KNOW");

        SHGUIview view = new SHGUIview();
        view.x = SHGUI.current.resolutionX / 2 - firstpassage.Length / 2;
        view.y = SHGUI.current.resolutionY / 2 - 1;

        view.AddSubView(new SHGUItext(firstpassage));

        var a = timeline.NewPhase()
            .OnStart(() =>
            {
                timeline.AddSubView(view);
            })
            .OnEnd(() =>
            {
                view.Kill();
            })
            .EndAfter(time)
            .SetName("dontWantPhase");
    }

    /// <summary>
    /// Appends a phase that shows content centred one row above the middle for time and kills it
    /// when the phase ends. With specialFX, the glow text is given the same time value; otherwise
    /// plain text is used. For example, for resolutionX 64 and 11 characters, x = 32 - 5 = 27.
    /// </summary>
    void AddTextPhase(float time, string content, bool clickthrough = false, string phaseName = "", bool specialFX = true)
    {
        SHGUIview view = new SHGUIview();
        view.x = SHGUI.current.resolutionX / 2 - content.Length / 2;
        view.y = SHGUI.current.resolutionY / 2 - 1;

        if (specialFX)
        {
            view.AddSubView(new SHGUIglowtext(content, 0, 0, 'w', time, 0));
        }
        else
            view.AddSubView(new SHGUItext(content, 0, 0, 'w', false));

        var a = timeline.NewPhase()
            .OnStart(() =>
            {
                timeline.AddSubView(view);
            })
            .OnEnd(() =>
            {
                view.Kill();
            })
            .EndAfter(time)
            .SetName(phaseName);
    }

    /// <summary>
    /// Like AddTextPhase, but with plain text, no phase name, and a fixed row of 17.
    /// </summary>
    void AddTextPhaseLow(float time, string content, bool clickthrough = false)
    {
        SHGUIview view = new SHGUIview();
        view.x = SHGUI.current.resolutionX / 2 - content.Length / 2;
        view.y = 17;

        view.AddSubView(new SHGUItext(content, 0, 0, 'w', false));

        var a = timeline.NewPhase()
            .OnStart(() =>
            {
                timeline.AddSubView(view);
            })
            .OnEnd(() =>
            {
                view.Kill();
            })
            .EndAfter(time);
    }

    void Update()
    {

    }

    /// <summary>
    /// Final phase: clears the text manager and launches an AppHotswitch by name with transparent
    /// fill. After a 0.5 delay it turns the background on, clears the text again, saves TerminalIn
    /// as menuStartInterpolator and launches the next level. The phase lasts 1.5, so the delayed
    /// launch fires while the phase is still running.
    /// </summary>
    void NextLevelPhase()
    {
        timeline.NewPhase()
            .OnStart(() =>
            {
                TextManager.THIS.Clear();
                var testHotswitch = SHGUI.current.LaunchAppByName("AppHotswitch") as AppHotswitch;
                testHotswitch.IsFilling = true;
                testHotswitch.SetFillWithTransparency(true);
                testHotswitch.dontDrawViewsBelow = false;
                testHotswitch.PlayScrambleOutSound();

                DelayedInvokeMarshal.Instance.Enqueue(() =>
                {
                    SHGUI.current.TurnBackgroundOn(true);
                    TextManager.THIS.Clear();

                    SaveManager.Instance.SetValue("menuStartInterpolator", "TerminalIn");

                    SHGUI.current.LaunchLevelViaApp(LevelSetup.GetNextLevelInfo(), float.MaxValue);
                }, 0.5f, true);
            })
            .EndAfter(1.5f);
    }
}
