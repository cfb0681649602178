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
    // Fills in the launched level's scene (and its restarts) where the host builds no content.
    static System.Action built;

    static void Start(string scene)
    {
        TestSetup.FreshScene();
        loaded.Clear();
        built = null;
        shown.Clear();
        subtitles.Clear();
        // Played before, with no level finished: the menu opens without the first launch.
        SaveManager.Instance.SetValue(SaveManager.WasPlayedBefore, true);
        SaveManager.Instance.SaveData.Remove(SaveManager.HighestFinishedLevel);
        piOsMenuLauncher.ForceFirstLaunch = false;
        // The list is read afresh from GameData (other tests leave their levels' infos changed).
        LevelSetup.Levels.Clear();
        SceneManager.SceneBuilder = name =>
        {
            loaded.Add(name);
            Scenes.Build(name);
            if (built != null && name == loaded[1])
                built();
        };
        SceneManager.LoadScene(scene);
        Run(0.1f);
    }

    // Frames of real time; the words that TextManager shows are noted as they change.
    static void Run(float seconds, System.Func<bool> until = null)
    {
        TestSetup.Run(seconds, () => Note() || until != null && until());
        Note();
    }

    static bool Note()
    {
        string text = TextManager.THIS != null ? TextManager.THIS.MainText.text : string.Empty;
        if (text != string.Empty && (shown.Count == 0 || shown[shown.Count - 1] != text))
            shown.Add(text);
        text = TextManager.THIS != null ? TextManager.THIS.Subtitle1.text : string.Empty;
        if (text != (subtitles.Count == 0 ? string.Empty : subtitles[subtitles.Count - 1]))
            subtitles.Add(text);
        return false;
    }

    // DarkAlley launched from the menu and played for some seconds. Its scene's second wave is an inactive holder
    // with a spawner of that many enemies (none: the level is won once its script has run). The player stands on the
    // level's floor, where time nearly stands still, unless he walks (W held from the start on).
    static GameObject PlayDarkAlley(float seconds, int secondWave = 1, bool walk = true)
    {
        Start("SHMenu");
        GameObject enemies = null;
        built = () =>
        {
            enemies = new GameObject("Enemies");
            enemies.SetActive(false);
            if (secondWave > 0)
                enemies.AddComponent<BriraroAiSpawner>().EnemiesLeft = secondWave;
            Object.FindObjectOfType<BeltatixDarkAlley_PFlowControl>().EnemiesToSpawn = enemies;
        };
        SHGUI.current.LaunchLevelViaApp(LevelSetup.GetLevelInfoBySceneFileName("BeltatixDarkAlley_P", -1));
        Run(20f, () => loaded.Count > 1);
        Assert.Equal("BeltatixDarkAlley_P", loaded[1]);
        Input.SetKey(KeyCode.W, walk);
        Run(seconds);
        return enemies;
    }

    [Fact]
    public void ALevelLaunchedFromTheMenuRunsItsScriptAndWinningUnlocksItAndLoadsTheNext()
    {
        SaveManager.Instance.SaveData.Remove("BeltatixDarkAlley_PlevelTime");
        GameObject secondWave = PlayDarkAlley(0f, 0);
        Run(30f, () => loaded.Count > 2);
        Assert.Contains("IT WAS A SETUP", shown);
        Assert.True(secondWave.activeSelf);
        Assert.Equal("SEG_THATWASCLOSE", loaded[2]);
        Assert.Equal("DARKALLEY", SaveManager.Instance.GetValue("highestfinishedLevel", null));
        // The won level's game time, in the save.
        Assert.InRange(LevelSetup.GetLevelInfoBySceneFileName("BeltatixDarkAlley_P").LoadLevelTime().gameTime, 0.01f, 30f);
    }

    // Played until the title words show at the level's end.
    static void PlayDarkAlleyToItsEnding()
    {
        PlayDarkAlley(0f, 0);
        Run(30f, () => TextManager.THIS.MainText.text == "SUPER");
        Assert.Equal("SUPER", TextManager.THIS.MainText.text);
    }

    // A restart or an exit to the menu, pressed while the ending's words show, holds the next level back.
    [Theory]
    [InlineData(KeyCode.R, "BeltatixDarkAlley_P", 1)]
    [InlineData(KeyCode.Escape, "SHMenu", 0)]
    public void OnePressOfTheRestartKeyOrEscapeDuringTheEndingRestartsTheLevelOrGoesToTheMenu(KeyCode key, string scene, int plays)
    {
        PlayDarkAlleyToItsEnding();
        Input.PressKey(key);
        Run(10f, () => loaded.Count > 2);
        Assert.Equal(scene, loaded[2]);
        Assert.Equal(plays, LevelSetup.CurrentLevelPlayCount);
    }

    [Fact]
    public void TheReplayEditorOpenedAtTheEndingHoldsTheNextLevelUntilEscape()
    {
        PlayDarkAlleyToItsEnding();
        Input.PressKey(KeyCode.F5);
        Run(5f);
        Assert.True(BralarixPlayer.Current.Editing);
        Assert.Equal(2, loaded.Count);
        Input.PressKey(KeyCode.Escape);
        Run(30f, () => loaded.Count > 2);
        Assert.Equal("SEG_THATWASCLOSE", loaded[2]);
    }

    // In a challenge the next level is the next one it plays; the time goes under the challenge's ID, and both it and
    // the challenge's progress are read back after the program starts again.
    [Fact]
    public void ALevelWonInAChallengeKeepsItsTimeAndTheChallengesProgressAfterARestart()
    {
        GameplayModifiers.ChallengeProgressData.Clear();
        PlayDarkAlley(0f, 0);
        ChallengeInfo challenge = GameplayModifiers.AllChallenges.Find(c => c.Name == "BIGHEAD");
        GameplayModifiers.CurrentChallenge = challenge;
        Run(30f, () => loaded.Count > 2);
        GameplayModifiers.ResetChallenge();
        Assert.Equal("BeltatixDesperadosBar_P", loaded[2]);

        GameplayModifiers.ChallengeProgressData.Clear();
        challenge.HighestFinishedLevelName = null;
        SaveManager.Instance.SaveData.Clear();
        SaveManager.Instance.Load();
        Start("SHMenu");
        int total, finished;
        challenge.GetChallengeProgress(out total, out finished);
        // AddictIntro and DarkAlley.
        Assert.Equal(2, finished);
        Assert.InRange(LevelSetup.GetLevelInfoBySceneFileName("BeltatixDarkAlley_P").LoadLevelTime().challengesTime[challenge.ID], 0.01f, 30f);
    }

    static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Run(seconds);
        Input.SetKey(key, false);
    }

    [Fact]
    public void LeavingALevelForTheMenuLetsPlayLastLaunchItAgain()
    {
        PlayDarkAlley(1f);
        Pause.Instance.ExitToMenu();
        Run(10f, () => loaded.Count > 2);
        Assert.Equal("SHMenu", loaded[2]);
        Run(1f);
        // As after starting the game again.
        SaveManager.Instance.Load();
        SHGUI.current.LaunchAppByName("APPplaylast");
        Run(20f, () => loaded.Count > 3);
        Assert.Equal("BeltatixDarkAlley_P", loaded[3]);
    }

    // CORRIDOR opens with a chat and has no fade-in step of its own: the level fades in after the chat, so the player
    // walks (W held from the start on) and its script runs on to its ending, which loads the next level once and counts
    // the level once. The story's next step, MenuAfterCorridor, shows its ERROR over the menu, after a key its view, and
    // after Escape moves on to the next level.
    [Fact]
    public void AfterAChatIntroThePlayerWalksToTheEndingAndTheMenuAfterTheLevelShowsItsErrorThenItsViewThenMovesOn()
    {
        Start("SHMenu");
        SaveManager.Instance.SaveData.Remove("Beltatix_oldboy_corridor_PPlayCount");
        // Its scene's enemy waves: empty holders.
        built = () =>
        {
            Beltatix_oldboy_corridor_PFlowControl corridor = Object.FindObjectOfType<Beltatix_oldboy_corridor_PFlowControl>();
            corridor.PistolEnemiesToSpawn = corridor.Enemy5 = corridor.LastEnemiesToSpawn = new GameObject("Enemies");
        };
        SHGUI.current.LaunchLevelViaApp(LevelSetup.GetLevelInfoBySceneFileName("Beltatix_oldboy_corridor_P", -1));
        Run(20f, () => loaded.Count > 1);
        Input.SetKey(KeyCode.W, true);
        Run(60f, () => loaded.Count > 2);
        Input.SetKey(KeyCode.W, false);
        Run(1f);
        Assert.Contains("WATCH YOUR BACK", shown);
        Assert.Equal(new[] { "SHMenu", "Beltatix_oldboy_corridor_P", "MenuAfterCorridor" }, loaded);
        Assert.Equal(1, SaveManager.Instance.GetValue("Beltatix_oldboy_corridor_PPlayCount", 0));
        Assert.IsType<APPErrorMessage>(SHGUI.current.GetInteractableView());
        Input.PressKey(KeyCode.Space);
        Run(2f);
        Assert.IsType<APPscrollconsole>(SHGUI.current.GetInteractableView());
        Input.PressKey(KeyCode.Escape);
        Run(20f, () => loaded.Count > 3);
        Assert.Equal("Beltatix_dog_ballroom_P", loaded[3]);
    }

    [Fact]
    public void WithoutInputTimeFallsToTheMinimumAndLookingOrPunchingRaisesItWithinItsLimits()
    {
        PlayDarkAlley(6f, 1, false);
        float min = TimeControl.Instance.minTimescale;
        Assert.Equal(min, Time.timeScale, 4);
        Hold(KeyCode.L, 0.2f);
        Assert.True(Time.timeScale > 0.1f, "looking: " + Time.timeScale);
        Run(0.5f);
        Assert.Equal(min, Time.timeScale, 4);
        Input.PressKey(KeyCode.F);
        Run(0.02f);
        Assert.True(Time.timeScale >= 0.2f, "punching: " + Time.timeScale);
        TimeControl.GetNewInstantTimeShifter().CurrentTimeModifier = 5f;
        Run(0.05f);
        Assert.Equal(TimeControl.Instance.maxTimescale, Time.timeScale, 4);
        TimeControl.forcedTimeScale = 0.2f;
        Run(0.05f);
        Assert.Equal(0.2f, Time.timeScale, 4);
    }

    [Fact]
    public void WalkingMovesThePlayerAndTimeAndAJumpLeavesTheGroundAtTheJumpsTimeRate()
    {
        PlayDarkAlley(6f, 1, false);
        PlayerController player = PlayerController.Instance;
        Vector3 start = player.transform.position;
        Assert.True(player.IsGrounded);
        Hold(KeyCode.W, 1f);
        Assert.True(Vector3.Distance(start, player.transform.position) > 1f, "walked: " + (player.transform.position - start));
        Assert.Equal(1f, Time.timeScale, 4);
        Assert.Equal(start.y, player.transform.position.y, 3);
        Run(0.5f);
        Input.PressKey(KeyCode.Space);
        Run(0.1f);
        Assert.False(player.IsGrounded);
        Assert.True(player.transform.position.y > start.y, "jumped: " + (player.transform.position - start));
        Assert.Equal(0.75f, Time.timeScale, 4);
        Run(3f, () => player.IsGrounded);
        Assert.Equal(start.y, player.transform.position.y, 3);
    }

    [Fact]
    public void HoldingTheRestartKeyOrDyingRestartsTheLevel()
    {
        // Standing still, where game time nearly stops: the restart's steps count real time.
        PlayDarkAlley(1f, 1, false);
        Hold(KeyCode.R, 1f);
        Run(10f, () => loaded.Count > 2);
        Assert.Equal("BeltatixDarkAlley_P", loaded[2]);
        Assert.Equal(1, LevelSetup.CurrentLevelPlayCount);
        Run(0.2f);
        Transform player = PlayerActions.CURRENT.transform;
        PlayerActions.CURRENT.Kill(player.position + player.forward);
        Run(0.5f);
        Assert.True(PlayerActions.CURRENT.IsDead());
        // The camera's death clip plays on; its event at the end tells the player, who restarts the level.
        Run(10f, () => PlayerActions.CURRENT.state == PlayerState.Dead);
        Run(10f, () => loaded.Count > 3);
        Assert.Equal("BeltatixDarkAlley_P", loaded[3]);
        Assert.Equal(2, LevelSetup.CurrentLevelPlayCount);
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

    // Console levels launched from the menu: WhatNow's full-screen message shows its own words, and the splash opens
    // with its words, a tick each, before its SUPER HOT chant.
    [Fact]
    public void ConsoleLevelsShowTheirOwnMessageAndTheSplashItsWordsFirst()
    {
        Start("SHMenu");
        SHGUI.current.LaunchLevelViaApp(LevelSetup.GetLevelInfoBySceneFileName("WhatNow", -1));
        Run(20f, () => loaded.Count > 1 && SHGUI.current.forgroundText.text.Contains("Incoming Message"));
        Assert.Contains("Incoming Message", SHGUI.current.forgroundText.text);

        Start("SHMenu");
        SHGUI.current.LaunchLevelViaApp(LevelSetup.GetLevelInfoBySceneFileName("Splash", -1));
        Run(20f, () => loaded.Count > 1);
        Run(10f, () => SHGUI.current.forgroundText.text.Contains("super"));
        Assert.Contains("super", SHGUI.current.forgroundText.text);
        Assert.Empty(shown);
    }

    // An approaching scene says its line, then launches the next level once, from one timeline.
    [Fact]
    public void ApproachingLaunchesTheNextLevelOnce()
    {
        Start("Approaching1");
        SHGUI gui = SHGUI.current;
        Run(20f, () => loaded.Count > 1);
        Assert.Equal("DogEatDog2_C", loaded[1]);
        Assert.Single(gui.views, v => v is SHGUIanimationtimeline);
        Assert.Single(gui.views, v => v is APPlaunchlevel);
    }
}
