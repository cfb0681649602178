using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSetup;

// super.hot through SaveManager, and the settings apps that change it.
public class SaveTests : IDisposable
{
    // What a test changed in the save, the settings and the engine stays out of the tests after it.
    public void Dispose()
    {
        SaveTests.CleanUp();
    }

    static Action<string> hostBuilder;

    // A fresh save folder and an empty save in memory, as on a first start.
    internal static string FreshStart()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        // A scene load is only noted: the host's builder (a test before may have set it) waits for CleanUp.
        hostBuilder = SceneManager.SceneBuilder ?? hostBuilder;
        SceneManager.SceneBuilder = null;
        // A level launch ends when the loaded scene's LevelSetup starts; with no scene built it never does.
        APPlaunchlevel.IsLoadingAlreadyInProgress = false;
        LevelSetup.LoadingLevelOperation = null;
        SaveManager.Instance.SaveData.Clear();
        Settings.Instance.RevertChanges(new Settings());
        Settings.Instance.LoadSettings();
        return Application.persistentDataPath;
    }

    internal static void CleanUp()
    {
        FreshStart();
        SceneManager.SceneBuilder = hostBuilder;
    }

    // What a restart reads: the file alone.
    static void Reload()
    {
        SaveManager.Instance.SaveData.Clear();
        SaveManager.Instance.Load();
    }

    [Fact]
    public void UnlockEverythingAndResetStoryChangeTheSaveOnDisk()
    {
        FreshStart();
        SaveManager.Instance.SetValue(SaveManager.InvertMouse, true);
        SaveManager.Instance.Save();
        SHGUI gui = NewTerminal();

        gui.LaunchAppByName("APPUnlockEverything");
        Run(5f);
        Reload();
        Assert.Equal(true, SaveManager.Instance.GetValue(SaveManager.UnlockEverything));
        Assert.Equal(true, SaveManager.Instance.GetValue(SaveManager.StoryModeFinished));
        Assert.Equal(9999, SaveManager.Instance.GetValue(SaveManager.TotalKills));
        Assert.Equal("BeltatixTraitorElevator_P", ((LevelInfo)SaveManager.Instance.GetValue(SaveManager.LastPlayedLevel)).SceneFileName);
        Assert.Contains(1337, SaveManager.Instance.GetTags());

        // Stops on the frame that hands on to the first launch, after the last save.
        gui.LaunchAppByName("APPResetStory");
        for (int frame = 0; frame < 600 && gui.GetComponent<FirstLaunch>() == null; frame++)
            EngineLoop.Step(1f / 60f);
        Assert.NotNull(gui.GetComponent<FirstLaunch>());
        Reload();
        Assert.Null(SaveManager.Instance.GetValue(SaveManager.StoryModeFinished));
        Assert.Null(SaveManager.Instance.GetValue(SaveManager.LastPlayedLevel));
        Assert.Empty(SaveManager.Instance.GetTags());
        Assert.Equal(9999, SaveManager.Instance.GetValue(SaveManager.TotalKills));
        Assert.Equal(true, SaveManager.Instance.GetValue(SaveManager.InvertMouse));
    }

    [Fact]
    public void ASoftResetSavesAndReloadsTheFirstSceneAsAFirstLaunch()
    {
        FreshStart();
        SHGUI gui = NewTerminal();
        new GameObject("LevelSetup").AddComponent<LevelSetup>();
        new GameObject("_TextOverlay").AddComponent<TextManager>();
        new GameObject("TutorialManager").AddComponent<TutorialManager>();

        gui.LaunchAppByName("APPSoftReset");
        for (int frame = 0; frame < 1200 && SceneManager.GetActiveScene().name != "PCFirst"; frame++)
            EngineLoop.Step(1f / 60f);

        // SettingsInit in the first scene then drops the finished levels (StartTests boots it).
        Assert.Equal("PCFirst", SceneManager.GetActiveScene().name);
        Assert.True(piOsMenuLauncher.ForceFirstLaunch);
        Assert.True(File.Exists(Application.persistentDataPath + "/super.hot"));
        piOsMenuLauncher.ForceFirstLaunch = false;
    }

    [Fact]
    public void ABrokenSaveIsMovedAsideAndAFreshOneWritten()
    {
        string dir = FreshStart();
        File.WriteAllText(dir + "/super.hot", "not a save");

        SaveManager.Instance.Load();

        Assert.Equal("not a save", File.ReadAllText(dir + "/super-broken.hot"));
        SaveManager.Instance.SetValue(SaveManager.TotalKills, 3);
        SaveManager.Instance.Save();
        Reload();
        Assert.Equal(3, SaveManager.Instance.GetValue(SaveManager.TotalKills));
    }

    [Fact]
    public void WithNoSaveFileLoadKeepsWhatIsInMemory()
    {
        string dir = FreshStart();
        SaveManager.Instance.SetValue(SaveManager.TotalKills, 5);

        SaveManager.Instance.Load();

        Assert.False(File.Exists(dir + "/super.hot"));
        Assert.Equal(5, SaveManager.Instance.GetValue(SaveManager.TotalKills));
    }
}
