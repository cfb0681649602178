/*
 * Plays a hacker-style interlude. Start queues a custom chat intro, taunting text and a fast
 * slideshow of screenshots from Textures/HackerScreenshots, some with captions, then returns the
 * player to the game view at the dog. Next come two "try to disconnect" rounds and a final wait,
 * each ending only when the pause key is pressed, and then the next level loads through tunnels.
 * Before these rounds, zero-length phases turn off the pause menu. The two private fields are
 * shared by every escape-wait phase and are reset when each one starts.
 */
using System;
using UnityEngine;
using NodeCanvas.Framework;
using Assets.Scripts.Utilities;
using Utilities.CameraEffects;

public class TheyAreYourTools_C_2FlowControlVariantDog3 : LevelTimeline
{
    public GameObject DogLookAt;
    public Transform DogLookAtEnemies;
    public GameObject TeleportToDog;
    public GameObject DogEnemies;
    public GameObject RestartBlocker;
    public GameObject TeleportPower;

    public Material Concrete;

    /// <summary>
    /// Becomes true once the disconnect prompt has been shown in the current escape-wait phase, so
    /// OnUpdate sets the prompt only once.
    /// </summary>
    private bool subtitleShownForCurrentRequest;
    /// <summary>
    /// Unscaled seconds left before the prompt appears; set to 2 at each phase start and counted
    /// down in OnUpdate.
    /// </summary>
    private float subtitleShownDelay;

    void Start()
    {
        // Queued before Init, so this fade-out comes first; the matching fade-in is queued after
        // the chat intro.
        ExecuteFunction(() =>
        {
            flow.AudioFadeOutSubmasterChannel(0.5f);
         });

        Init();
        WaitForLevelLoad();
        Deactivate(TeleportPower);
        TeleportPlayer(TeleportToDog);
        MakePlayerLookAt(DogLookAt);

        // A zero-length phase whose only effect is to turn off the pause menu when the timeline
        // reaches it.
        NewPhase()
            .OnStart(() =>
            {
                Pause.Instance.MenuAllowed = false;
            })
            .EndInstantly();

        AddCustomChatIntro(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.01.YOU_MUST_BE_THINKING"),
            LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.01.NO_PLOT_NO_NOTHING_JUST_KILLING"));

        ExecuteFunction(() =>
        {
            flow.AudioFadeInSubmasterChannel(0.5f);
        });

        DisplayText(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.02.YOU_DON_T_UNDERSTAND_WHAT_YOU"), 0.5f);

        WaitRealtime(7f);

        DisplayText(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.03.WE_WILL_FEED_YOU_IMAGES"), 2000f);

        Interpolator("StaticPunch");

        PrepareScreenshots(@"Textures/HackerScreenshots");

        // The subtitle is deferred 1 second through DelayedInvokeMarshal instead of being a
        // timeline step of its own, so it is queued as the screenshot steps begin.
        ExecuteFunction(() =>
        {
            DelayedInvokeMarshal.Instance.Enqueue(() =>
            {
                TextManager.SetSubtitle(LocalizationManager.Instance.GetLocalized("TUTORIAL_RECIEVE_INPUT"), true, true);
            }, 1f, true);
        });

        ShowGameView("", false);
        ShowCurrentScreenshot("", true);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.04.WE_ARE_WATCHING"), false, 0.1f);
        ShowCurrentScreenshot(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.05.V_YOUR_HOME"), false, 0.3f);
        ShowCurrentScreenshot("", true, 0.3f);

        // A burst of 26 uncaptioned ShowNextScreenshot calls, each given 0.1, then one captioned
        // call; the screenshots advance in the order PrepareScreenshots loaded them.
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot("", false, 0.1f);
        ShowNextScreenshot(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.04.WE_ARE_WATCHING"), false, 0.1f);
        ShowCurrentScreenshot(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.07.YOU"), false, 0.3f);
        ShowCurrentScreenshot("", true, 0.3f);
        ShowCurrentScreenshot(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.09.IT_S_JUST_YOUR_BODY"), false);

        ShowCurrentScreenshot("", true, 0.3f);
        // The player is teleported and turned toward the dog again before the game view comes
        // back.
        TeleportPlayer(TeleportToDog);
        MakePlayerLookAt(DogLookAt);
        ShowGameView("", true);
        ExecuteFunction(() =>
        {
            AudioManager.Instance.PlayClip(AudioManager.AudioClips["ShowHackerScreenshotsEnd"], null, 1f, AudioManager.Instance.mixerInterfaceSFX);
        });

        ExecuteFunction(() =>
        {
            TextManager.THIS.Clear();
        });

        BlockPlayerActions(false);
        Interpolator("StaticPunch");
        ExecuteFunction(() =>
        {
            flow.ReturnToStandardCamera();
        });

        NewPhase()
            .OnStart(() =>
            {
                Pause.Instance.MenuAllowed = false;
            })
            .EndInstantly();

        WaitRealtime(1f);

        DisplayText(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.10.DDD_YOUR_MIND_IS_HERE_WITH_US"), 0.4f);
        WaitRealtime(6f);

        // Two disconnect rounds: the first shows both texts with delay 2, the second uses 0.4 for
        // the first text and 3 for the second.
        AddTryDisconnectPhase(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.11.TRY_TO_DISCONNECT"), 2, LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.02.MAYBE_WE_WON_T_LET_YOU"), 2);
        WaitRealtime(1f);
        AddTryDisconnectPhase(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.12.TRY_AGAIN"), 0.4f, LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.03.WE_COULD_KEEP_YOU_HERE_FOREVER"), 3);
        WaitRealtime(1f);

        WaitRealtime(2f);

        DisplayText(LocalizationAccessHelperExtensions.T("TheyAreYourTools_C_2FlowControlVariantDog3.15.LET_S_HAVE_A_LITTLE_CHAT"), 60.8f);

        // The final wait has no OnEnd; the level load follows directly once the pause key ends
        // this phase.
        AddWaitForEscapePhase();

        ImplementedAction(() =>
        {
            return flow.LoadNextLevelWithTunnelsWithoutScramble();
        });
    }

    /// <summary>
    /// Builds one round: turn off the menu, show text1, wait for the pause key (a StaticPunch plays
    /// when that phase ends), clear the texts, show text2, then wait in real time.
    /// </summary>
    private void AddTryDisconnectPhase(string text1, float delay1, string text2, float delay2)
    {
        NewPhase()
                    .OnStart(() =>
                    {
                        Pause.Instance.MenuAllowed = false;
                    })
                    .EndInstantly();

        DisplayText(text1, delay1);
        AddWaitForEscapePhase()
            .OnEnd(() =>
            {
                CameraEffectsManager.Instance["StaticPunch"].Play();
            });


        // Clears both the main text and the SHGUI subtitle, which removes the disconnect prompt
        // left by the wait phase before text2 appears.
        NewPhase()
                    .OnStart(() =>
                    {
                        TextManager.THIS.Clear();
                        TextManager.SetSHGUISubtitle(string.Empty, true);
                    })
                    .EndInstantly();

        DisplayText(text2, delay2);
        // The wait grows with the number of '|'-separated segments: for example, a text2 of
        // "A|B|C" with delay2 = 3 waits 3 * (3 + 1) = 12 s.
        WaitRealtime(delay2 * (text2.Split('|').Length + 1));
    }

    /// <summary>
    /// Returns the phase so callers can chain more handlers, as AddTryDisconnectPhase does with
    /// OnEnd.
    /// </summary>
    private LevelPhase AddWaitForEscapePhase()
    {
        return NewPhase()
            .OnStart(() =>
            {
                subtitleShownForCurrentRequest = false;
                subtitleShownDelay = 2f;
                TextManager.SetSHGUISubtitle(string.Empty, true);
            })
            .OnUpdate(() =>
            {
                // Using unscaledDeltaTime keeps the 2-second countdown running even when
                // Time.timeScale is changed or zero.
                subtitleShownDelay -= Time.unscaledDeltaTime;
                if (!subtitleShownForCurrentRequest && subtitleShownDelay < 0f)
                {
                    subtitleShownForCurrentRequest = true;
                    TextManager.SetSHGUISubtitle(LocalizationAccessHelperExtensions.T("ESC_TO_DISCONNECT_INPUT"), true);
                }
            })
            .EndCondition(() =>
            {
                return Pause.PauseKeyPressed();
            });
    }

    /// <summary>
    /// Builds a standalone SHGUI timeline around an APPvoices view. Its first phase scrolls to
    /// position 6 and shows text2 there, ending when that position finishes; its second phase kills
    /// the timeline. The whole timeline is then passed to flow.PlainTextIntro as one action.
    /// </summary>
    private void AddCustomChatIntro(string text1, string text2)
    {
        SHGUIanimationtimeline timeline = new SHGUIanimationtimeline();
        APPvoices voices = new APPvoices();
        timeline.AddSubView(voices);
        timeline.NewPhase()
            .OnStart(() =>
            {
                voices.ScrollToPosition(6f, false);
                voices.DisplayContentAtPosition(text2, false, 6, 22);
            })
            .EndCondition(() =>
            {
                return voices.IsPositionFinished(6);
            });

        timeline
            .NewPhase()
            .OnStart(() =>
            {
                timeline.Kill();
            });

        ImplementedAction(() =>
        {
            return flow.PlainTextIntro(timeline, true, false);
        });
    }
}
