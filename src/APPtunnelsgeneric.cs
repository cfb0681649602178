/*
 * Builds a fixed sequence of animation phases for the tunnel transition, either going in or coming
 * out, and runs it as a view that cannot be quit or skipped. Each phase's start delegate adds a
 * recorded-text playback of the tunnel, with its progress range, duration and curve taken from
 * TunnelsManager, and starts the matching sounds. A phase ends after a set time or when that
 * playback reports finished. The tunnelsAPP field and the AudioSource handles carry state from one
 * phase's delegate to a later one, so the phases rely on being queued in the order the timeline
 * methods add them. Two helpers build a scripted boot console and queue ASCII art line by line.
 */
using System;
using UnityEngine;
using Utilities;
using Utilities.CameraEffects;

public class APPtunnelsgeneric : SHGUIanimationtimeline
{
    /// <summary>
    /// Playback added by a phase's start delegate and then checked or killed by later phases; it
    /// stays null until the first such phase starts.
    /// </summary>
    APPplayrecordedtext tunnelsAPP;
    APPscrollconsole consoleAPP;

    /// <summary>
    /// When true, the short going-in path ends the view right after the tunnel playback instead of
    /// showing the white flash.
    /// </summary>
    bool autoEnd=true;

    /// <summary>
    /// Handles kept so that later phases can fade out sounds started by earlier ones;
    /// GoingInTunnelSound is assigned only on the short going-in path.
    /// </summary>
    AudioSource GoingInTunnelSound, GoingInTunnelLongSound, TunnelsEndSound,TerminalLoopSound,TerminalLoadingSound;

    /// <summary>
    /// Scramble overlay of the optional going-out phase; any earlier one is killed before a new one
    /// is added.
    /// </summary>
    AppHotswitch scrambleView;

    /// <summary>
    /// With no arguments the view runs the short going-in sequence.
    /// </summary>
    public APPtunnelsgeneric()
    {
        Init(true, false);
        autoEnd = true;
    }

    public APPtunnelsgeneric(bool goingIn, bool longVersion = false, bool endWithScramble = false, bool withConsoleIntro = false)
    {
        Init(goingIn, longVersion, endWithScramble, withConsoleIntro);
    }

    /// <summary>
    /// Blocks quitting and skipping, resets to phase 0 and queues the phases for one direction, so
    /// the direction is fixed when the view is constructed.
    /// </summary>
    void Init(bool goingIn, bool longVersion, bool endWithScramble = false, bool withConsoleIntro = false)
    {
        allowQuitting = false;
        allowSkipping = false;
        dontDrawViewsBelow = true;

        phase = 0;
        SkipToPhase = -9;

        if (goingIn)
        {

            GoingInTimeline(longVersion, longVersion);
        }
        else
        {
            GoingOutTimeline(longVersion, endWithScramble);
        }

        // Starts fading the terminal_loop audio object as soon as the timeline is built, before
        // any phase has run.
        AudioManager.Instance.FindObjectAndFade("terminal_loop", 5f, 0f, true, true);

    }

    #region Timelines

    #region GoingInTimeline

    /// <summary>
    /// Short path: a 0.05 s phase starts the tunnel sound, a phase plays the short tunnel range
    /// until it finishes, then a phase kills it and either ends the view or flashes white for 0.75
    /// s. Long path: plays the server recording or the long range, then flashes white for 2 s with
    /// the loading and end sounds.
    /// </summary>
    void GoingInTimeline(bool longVersion, bool withConsoleIntro = false)
    {
        if (!longVersion)
        {
            // Started here because the short path's last phase fades this sound out, so it must
            // already exist by then.
            NewPhase().OnStart(delegate
            {
                GoingInTunnelSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["GOING_IN_TUNNEL"], null, 0.06f, AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);
            }).EndAfter(0.05f);
        }


        if (longVersion)
        {
            NewPhase().OnStart(delegate
            {

                // With OverrideProgress the TunnelsServerV5 recording plays its full 0 to 1 range
                // with Duration 10 and no position curve. Otherwise the long range, duration and
                // curve come from TunnelsManager and playback holds its last frame.
                if (TunnelsManager.Instance.OverrideProgress)
                {
                    tunnelsAPP = AddSubView(new APPplayrecordedtext("TunnelsServerV5").SetDirection(true)) as APPplayrecordedtext;
                    tunnelsAPP.InitialProgress = 0;
                    tunnelsAPP.Duration = 10;
                    tunnelsAPP.FinalProgress = 1;
                    tunnelsAPP.PositionCurve = null;
                }
                else
                {
                    tunnelsAPP = AddSubView(new APPplayrecordedtext("TunnelsSlow").SetDirection(true)) as APPplayrecordedtext;

                    tunnelsAPP.InitialProgress = TunnelsManager.Instance.TunnelsLongStart;
                    tunnelsAPP.Duration = TunnelsManager.Instance.TunnelsLongDuration;
                    tunnelsAPP.FinalProgress = TunnelsManager.Instance.TunnelsLongEnd;
                    tunnelsAPP.PositionCurve = TunnelsManager.Instance.TunnelsLongCurve;
                    tunnelsAPP.StayOnLastFrame = true;
                }

                GoingInTunnelLongSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["GOING_IN_TUNNEL_LONG"], null, 0.06f, AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);
            }).EndCondition(delegate()
            {
                // This phase lasts exactly as long as the recording, whatever its Duration is set
                // to.
                return tunnelsAPP.finished;
            });
            NewPhase().OnStart(delegate
            {
                if (tunnelsAPP != null)
                {
                    tunnelsAPP.Kill();
                }



                // A 64x24 rect of full-block characters fades in almost at once. The same variable
                // is then reused for a scrambled rect that is punched in with a much slower
                // fade-in and added on top only after the sounds start.
                SHGUIview whitescramble = new SHGUIrect(0, 0, 64, 24, 'w', (char)0x2588);
                whitescramble.overrideFadeInSpeed = 1000f;
                AddSubView(whitescramble);

                whitescramble = new SHGUIscrambrect(0, 0, 64, 24);
                whitescramble.PunchIn(1f);
                whitescramble.overrideFadeInSpeed = 2f;
                // Passes the long tunnel sound to an AudioFadeOutAndDestroy component with a 0.3
                // fade time, just as the end sound starts.
                GoingInTunnelLongSound.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 0.3f;

                TerminalLoadingSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Terminal_LoadingC"], null, AudioManager.LoadingSoundVolume, AudioManager.Instance.mixerInterfaceLoading, 128, true, true, false);

                TunnelsEndSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["TunnelsEnd"], null, 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false);


                AddSubView(whitescramble);


            }).EndAfter(2f);
        }
        else
        {

            NewPhase().OnStart(delegate
            {
                // The short path always uses the TunnelsSlow recording with the short range,
                // duration and curve from TunnelsManager, held on its last frame.
                tunnelsAPP = AddSubView(new APPplayrecordedtext("TunnelsSlow").SetDirection(true)) as APPplayrecordedtext;
                tunnelsAPP.InitialProgress = TunnelsManager.Instance.TunnelsShortStart;
                tunnelsAPP.Duration = TunnelsManager.Instance.TunnelsShortDuration;
                tunnelsAPP.FinalProgress = TunnelsManager.Instance.TunnelsShortEnd;
                tunnelsAPP.PositionCurve = TunnelsManager.Instance.TunnelsShortCurve;
                tunnelsAPP.StayOnLastFrame = true;
            }).OnEnd(delegate
            {

            }).EndCondition(delegate()
            {
                bool fin = tunnelsAPP.finished;
                return fin;
            });

            NewPhase().OnStart(delegate
            {
                if (tunnelsAPP != null)
                {
                    tunnelsAPP.Kill();
                }
                // With autoEnd the view kills itself here and returns, so the flash, the sound
                // fade and the loading sound below run only when autoEnd is false.
                if (autoEnd)
                {
                    Kill();
                    return;
                }
                SHGUIview whitescramble = new SHGUIrect(0, 0, 64, 24, 'w', (char)0x2588);
                whitescramble.overrideFadeInSpeed = 1000f;
                AddSubView(whitescramble);

                whitescramble = new SHGUIscrambrect(0, 0, 64, 24);
                whitescramble.PunchIn(1f);
                // The fade-in speed here is 2000, against 2 on the long path.
                whitescramble.overrideFadeInSpeed = 2000f;
                // Relies on the sound started by the first short-path phase.
                GoingInTunnelSound.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 0.3f;

                TerminalLoadingSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Terminal_LoadingC"], null, AudioManager.LoadingSoundVolume, AudioManager.Instance.mixerInterfaceLoading, 128, true, true, false);

                AddSubView(whitescramble);

            }).EndAfter(0.75f);
        }
    }

    #endregion

    /// <summary>
    /// Queues an instant phase that punches in a space-filled 64x24 rect, then a phase that hides
    /// the crosshair, fades the loading sound and plays the tunnel until it finishes. An optional
    /// 0.75 s scramble phase may follow, and a final 0.01 s phase removes the playback and fades
    /// out the sound.
    /// </summary>
    void GoingOutTimeline(bool longVersion, bool withScramble = false)
    {
        NewPhase().OnStart(delegate
        {
            SHGUIview whitescramble = new SHGUIrect(0, 0, 64, 24, '0', (char)32);
            whitescramble.overrideFadeInSpeed = 1000f;
            whitescramble.PunchIn(1f);
            AddSubView(whitescramble);
        }).EndInstantly();

        // Locals captured by the phase delegates: the playback phase stores the sound and its fade
        // time, and the last phase reads them. The long version raises the fade time from 1 to
        // 1.5.
        AudioSource tunnelsOutSound = null;
        float tunnelsOutFadeOutTime = 1f;
        NewPhase().OnStart(delegate
        {

            Crosshair2D.Instance.SetEnabled(false);

            AudioManager.Instance.FindObjectAndFade("R_Terminal_LoadingC",0.3f,0f,true,true);

            if (longVersion)
            {
                // Uses SetDirection(false), whereas the going-in phases pass true.
                tunnelsAPP = AddSubView(new APPplayrecordedtext("TunnelsSlow").SetDirection(false)) as APPplayrecordedtext;
                tunnelsAPP.InitialProgress = TunnelsManager.Instance.TunnelsOutLongStart;
                tunnelsAPP.Duration = TunnelsManager.Instance.TunnelsOutLongDuration;
                tunnelsAPP.FinalProgress = TunnelsManager.Instance.TunnelsOutLongEnd;
                tunnelsAPP.PositionCurve = TunnelsManager.Instance.TunnelsOutLongCurve;
                tunnelsOutSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["GOING_OUT_TUNNEL_LONG"], null, 0.3f, AudioManager.Instance.mixerInterfaceLoading, 128, true, false, false);

                tunnelsOutFadeOutTime = 1.5f;
            }
            else
            {
                tunnelsAPP = AddSubView(new APPplayrecordedtext("TunnelsSlow").SetDirection(false)) as APPplayrecordedtext;
                tunnelsAPP.InitialProgress = TunnelsManager.Instance.TunnelsOutShortStart;
                tunnelsAPP.Duration = TunnelsManager.Instance.TunnelsOutShortDuration;
                tunnelsAPP.FinalProgress = TunnelsManager.Instance.TunnelsOutShortEnd;
                tunnelsAPP.PositionCurve = TunnelsManager.Instance.TunnelsOutShortCurve;
                tunnelsOutSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["GOING_OUT_TUNNEL"], null, 0.1f, AudioManager.Instance.mixerInterfaceLoading, 128, true, false, false);
            }
        }).EndCondition(delegate()
        {
            bool fin = true;
            return (tunnelsAPP.finished == fin);
        });

        if (withScramble)
        {
            NewPhase().OnStart(delegate
            {
                if (scrambleView != null)
                {
                    scrambleView.Kill();
                }

                scrambleView = new AppHotswitch
                {
                    dontDrawViewsBelow = false,
                    Scramble =
                    {
                        FillGapsWithTransparency = false
                    },
                    IsFilling = true
                };
                AddSubView(scrambleView);
            }).EndAfter(0.75f);
        }
        NewPhase().OnStart(delegate
        {
            // The playback is kept until this last phase, so it is still present while the
            // scramble phase runs.
            tunnelsAPP.KillInstant();

            // Null only if the playback phase never started.
            if (tunnelsOutSound != null)
                AudioManager.Instance.FadeoutAndDestroy(tunnelsOutSound.gameObject, tunnelsOutFadeOutTime);
        }).EndAfter(0.01f);
    }

    #endregion

    #region PhaseCreatn

    /// <summary>
    /// Queues a 0.5 s phase that punches in a full-screen rect of full-block characters; the rect
    /// is created now but added only when the phase starts.
    /// </summary>
    void CreateLongTunnelsIntro()
    {

        SHGUIview whiteRect = new SHGUIrect(0, 0, 64, 24, 'w', (char)0x2588);

        NewPhase().OnStart(delegate
        {
            whiteRect.PunchIn(1f);
            AddSubView(whiteRect);
        }).OnEnd(delegate
        {

        }).EndAfter(0.5f);

    }

    /// <summary>
    /// Adds a scrolling console and queues a scripted boot text: a header, a command line, an
    /// optional longer glitch section and then a fixed block of repeating lines.
    /// </summary>
    void CreateConsoleAPP(bool shortVersion)
    {
        consoleAPP = new APPscrollconsole();
        AddSubView(consoleAPP);
        // Plays the RedTextPunch camera effect whenever the console invokes its default callback.
        consoleAPP.defaultConsoleCallback = delegate
        {
            CameraEffectsManager.Instance["RedTextPunch"].Play();
        };
        consoleAPP.skippable = false;
        consoleAPP.AddEmptyLine();
        consoleAPP.AddTextToQueue("FarScope(R) piOS v2.1.01p");
        consoleAPP.AddTextToQueue("   (C)Copyright FarScope Corp 1974-1985");
        consoleAPP.AddEmptyLine();
        // Built from the lower-cased name of the current quality level and the screen size, so
        // Fantastic at 1920x1080 gives C:\superhot.exe -q -fantastic --extern-only -a -r
        // 1920x1080.
        consoleAPP.AddTextToQueue("C:\\superhot.exe -q -" + QualitySettings.names[QualitySettings.GetQualityLevel()].ToLower() + " --extern-only -a -r " + Screen.width + "x" + Screen.height, 0f, 'w', 0);
        consoleAPP.AddEmptyLine();
        // The long version adds a 1 s wait, three prompter lines and two groups of 10 lines at 0.1
        // each.
        if (!shortVersion)
        {
            consoleAPP.AddWait(1f);
            ConsoleString glitchText = new ConsoleString();
            glitchText.AddLine(".^w2.^w9.^w2....^w9..^w9^O.....^w9^O....^w9^O...^w4^O....^w3^O...^w9^m2.......^O....^m1.......^O.........^O.......^O......^O.^O.^O.^O.^O.^O.^O.^O.^O.^O.^O............................................................^O.^O.^O.^O.^O.^O.^O.^O.^O.^O.^O.....................................^O.^O.^O.^O.^O.^O.^O.^O.^O.^O.^O............^W2 done.\n");
            consoleAPP.AddPrompterToQueueFaster(".^w2.^w9.^w2....^w9..^w9^O.....^w9^O....^w9^O...^w4^O....^w3^O...^w9^m2.......^O....^m1.......^O.........^O", 0.5f, false);
            for (int i = 0; i < 5; i++)
            {
                consoleAPP.AddTextToQueue("Crystalizing. Concretizing. Concretizing. Concretizing.", 0.1f);
                consoleAPP.AddTextToQueue("Concretizing. Crystalizing. Crystalizing. Crystalizing.", 0.1f);
            }
            consoleAPP.AddPrompterToQueueFaster(".^w2.^w9.^w2....^w9..^w9^O.....^w9^O....^w9^O...^w4^O....^w3^O...^w9^m2.......^O....^m1.......^O.........^O", 0.5f, false);
            for (int i = 0; i < 5; i++)
            {
                consoleAPP.AddTextToQueue("Crystalizing. Concretizing. Concretizing. Concretizing.", 0.1f);
                consoleAPP.AddTextToQueue("Concretizing. Crystalizing. Crystalizing. Crystalizing.", 0.1f);
            }
            consoleAPP.AddPrompterToQueueFaster(".^w2.^w9.^w2....^w9..^w9^O.....^w9^O....^w9^O..." +
                "^w4^O....^w3^O...^w9^m2.......^O....^m1.......^O.........^O", 0.5f, false);
        }
        // Always queued: 7 rounds of four lines at 0.05 each, 28 lines in all, with an
        // inter:RedTextPunch control command after the third line of every round.
        for (int i = 0; i < 7; i++)
        {
            consoleAPP.AddTextToQueue("Crystalizing. Concretizing. Concretizing. Concretizing.", 0.05f);
            consoleAPP.AddTextToQueue("Concretizing. Crystalizing. Crystalizing. Crystalizing.", 0.05f);
            consoleAPP.AddTextToQueue("Concretizing. Concretizing. Concretizing. Crystalizing.", 0.05f);
            consoleAPP.AddControlCommand("inter:RedTextPunch");
            consoleAPP.AddTextToQueue("Concretizing. Concretizing. Crystalizing. Crystalizing.", 0.05f);
        }
        consoleAPP.overrideFadeOutSpeed = 1f;
    }

    /// <summary>
    /// Queues each line of a named ASCII art piece with the given delay and colour. When centred,
    /// every line shares one start column worked out from the first line's length, so lines of
    /// other widths keep a common left edge.
    /// </summary>
    protected void AsciiArtLineByLine(APPscrollconsole console, string artname, float lineDelay, char color, bool centered)
    {
        string[] asciiart = SHGUI.current.GetASCIIartByName(artname).Split('\n');
        // This uses integer maths: with resolutionX 64 and a 21-character first line, 64 / 2 - 21
        // / 2 = 32 - 10 = 22.
        int center = SHGUI.current.resolutionX / 2 - asciiart[0].Length / 2;
        for (int i = 0; i < asciiart.Length; i++)
        {
            if (centered)
            {
                console.AddTextToQueue(asciiart[i], lineDelay, color, center);
            }
            else
            {
                console.AddTextToQueue(asciiart[i], lineDelay, color, 0);
            }
        }
    }

    #endregion

}
