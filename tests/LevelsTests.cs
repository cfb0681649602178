using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Levels launched from the menu as the host builds them (Scenes.Build), played through their scripts.
public class LevelsTests
{
    static readonly List<string> loaded = new List<string>();
    static readonly List<string> shown = new List<string>();
    static readonly List<string> subtitles = new List<string>();
    static System.Action built;

    static void Start(string scene)
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        MainDebug.AnalyticsActive = false;
        APPlaunchlevel.IsLoadingAlreadyInProgress = false;
        loaded.Clear();
        built = null;
        shown.Clear();
        subtitles.Clear();
        // Played before: the menu opens without the first launch.
        SaveManager.Instance.SetValue(SaveManager.WasPlayedBefore, true);
        SceneManager.SceneBuilder = name =>
        {
            loaded.Add(name);
            Scenes.Build(name);
            if (loaded.Count == 2 && built != null)
                built();
        };
        SceneManager.LoadScene(scene);
        Run(0.1f);
    }

    // Frames of real time; the words that TextManager shows are noted as they change.
    static void Run(float seconds, System.Func<bool> until = null)
    {
        for (float t = 0; t < seconds && (until == null || !until()); t += 1f / 60f)
        {
            EngineLoop.Step(1f / 60f);
            string text = TextManager.THIS != null ? TextManager.THIS.MainText.text : string.Empty;
            if (text != string.Empty && (shown.Count == 0 || shown[shown.Count - 1] != text))
                shown.Add(text);
            text = TextManager.THIS != null ? TextManager.THIS.Subtitle1.text : string.Empty;
            if (text != (subtitles.Count == 0 ? string.Empty : subtitles[subtitles.Count - 1]))
                subtitles.Add(text);
        }
    }

    [Fact]
    public void ALevelLaunchedFromTheMenuRunsItsScriptAndWinningUnlocksItAndLoadsTheNext()
    {
        Start("SHMenu");
        LevelInfo level = LevelSetup.GetLevelInfoBySceneFileName("BeltatixDarkAlley_P", -1);
        GameObject enemies = null;
        // The scene's inactive holder of the second wave, as the scene sets it on the level's script.
        built = () =>
        {
            enemies = new GameObject("Enemies");
            enemies.SetActive(false);
            Object.FindObjectOfType<BeltatixDarkAlley_PFlowControl>().EnemiesToSpawn = enemies;
        };
        SHGUI.current.LaunchLevelViaApp(level);
        Run(20f, () => loaded.Count > 1);
        Assert.Equal("BeltatixDarkAlley_P", loaded[1]);
        Run(30f, () => loaded.Count > 2);
        Assert.Contains(shown, s => s.Contains("BeltatixDarkAlley.02"));
        Assert.True(enemies.activeSelf);
        Assert.Equal("SEG_THATWASCLOSE", loaded[2]);
        Assert.Equal("DARKALLEY", SaveManager.Instance.GetValue("highestfinishedLevel", null));
    }

    // DarkAlley launched from the menu, its second wave an empty inactive holder; played past its fade-in.
    static void PlayDarkAlley(float seconds)
    {
        Start("SHMenu");
        built = () =>
        {
            GameObject enemies = new GameObject("Enemies");
            enemies.SetActive(false);
            Object.FindObjectOfType<BeltatixDarkAlley_PFlowControl>().EnemiesToSpawn = enemies;
        };
        SHGUI.current.LaunchLevelViaApp(LevelSetup.GetLevelInfoBySceneFileName("BeltatixDarkAlley_P", -1));
        Run(20f, () => loaded.Count > 1);
        Run(seconds);
    }

    static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Run(seconds);
        Input.SetKey(key, false);
    }

    [Fact]
    public void TimeControlFollowsTheStrongestShifterWithinItsLimitsUnlessTimeIsForced()
    {
        PlayDarkAlley(6f);
        // Without the player's own shifters (the inert engine never grounds the player, so its jump shifter holds 0.75).
        TimeControl.TerminateAllTimeShifters();
        Run(0.1f);
        float min = TimeControl.Instance.minTimescale;
        Assert.Equal(min, Time.timeScale, 4);
        InstantTimeShifter look = TimeControl.GetNewInstantTimeShifter();
        look.CurrentTimeModifier = 0.3f;
        TimeControl.GetNewSimplifiedTimeShifter(0.5f, 0.6f);
        Run(0.1f);
        Assert.Equal(0.6f, Time.timeScale, 4);
        Run(1f);
        Assert.Equal(0.3f, Time.timeScale, 4);
        look.CurrentTimeModifier = 5f;
        Run(0.05f);
        Assert.Equal(TimeControl.Instance.maxTimescale, Time.timeScale, 4);
        TimeControl.forcedTimeScale = 0.2f;
        Run(0.05f);
        Assert.Equal(0.2f, Time.timeScale, 4);
    }

    [Fact]
    public void ADeadPlayerRestartsTheLevelWithTheRestartKey()
    {
        PlayDarkAlley(6f);
        Transform player = PlayerActions.CURRENT.transform;
        PlayerActions.CURRENT.Kill(player.position + player.forward);
        Run(2f);
        Assert.True(PlayerActions.CURRENT.IsDead());
        Input.PressKey(KeyCode.R);
        Run(10f, () => loaded.Count > 2);
        Assert.Equal("BeltatixDarkAlley_P", loaded[2]);
        Assert.Equal(1, LevelSetup.CurrentLevelPlayCount);
    }

    [Fact]
    public void ATutorialMessageShowsAfterItsDelayAndClearsWhenThePlayerLearnsIt()
    {
        PlayDarkAlley(6f);
        string message = SUPERHOT.Localization.LocalizationManager.Instance.GetLocalized("PICK_WEAPON_TUTORIAL_INPUT");
        Assert.Contains(message, subtitles);
        // Until the player learns it, the message comes back when the subtitles run out.
        subtitles.Clear();
        Run(8f, () => subtitles.Count > 0);
        Assert.Equal(message, TextManager.THIS.Subtitle1.text);
        // What a gun's pickup tells the tutorial.
        TutorialManager.CURRENT.SetPlayerKnowledge("gunpickup", true);
        Run(4f);
        subtitles.Clear();
        Run(8f);
        Assert.Empty(subtitles);
    }
}
