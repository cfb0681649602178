using System;
using System.IO;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The settings pages write Settings (kept in super.hot) and the option apps write config.json; both are read
// back and applied on the next start.
public class SettingsTests : IDisposable
{
    // What a test changed in the save, the settings and the engine stays out of the tests after it.
    public void Dispose()
    {
        SaveTests.CleanUp();
    }

    [Fact]
    public void AVolumeChangedOnTheAudioPageIsAppliedSavedAndBackAfterARestart()
    {
        SaveTests.FreshStart();
        SHGUI gui = TestSetup.NewTerminal();
        gui.LaunchAppByName("AppAudioSettings");
        TestSetup.Run(1f);

        // Down to the master volume, one step lower, Escape, and Yes to "apply unsaved changes".
        foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.Escape, KeyCode.Return })
        {
            Input.PressKey(key);
            TestSetup.Run(0.2f);
        }
        float decibels;
        AudioManager.Instance.mixer.GetFloat("MasterFader", out decibels);
        Assert.Equal(-8f, decibels, 3);

        SaveManager.Instance.SaveData.Clear();
        Settings.Instance.RevertChanges(new Settings());
        SaveManager.Instance.Load();
        Settings.Instance.LoadSettings();
        Assert.Equal(0.9f, Settings.Instance.MasterVolume, 3);
    }

    [Fact]
    public void AShadowChangeOnTheGraphicsPageIsAppliedSavedAndReloadsTheFirstScene()
    {
        SaveTests.FreshStart();
        SHGUI gui = TestSetup.NewTerminal();
        gui.LaunchAppByName("APPGraphicsSettings");
        TestSetup.Run(1f);

        // With the default settings: down past gamma, vsync, preset and the separator to the shadows, one step lower
        // (High to Medium), which makes the preset Custom, Escape, and Yes to "apply unsaved changes".
        for (int i = 0; i < 5; i++)
            Press(KeyCode.DownArrow);
        Press(KeyCode.LeftArrow);
        Assert.Equal(SHQualitySettings.QualityLevelID.Medium, SHGame.Instance.QualityLevel.ID);
        Press(KeyCode.Escape);
        Press(KeyCode.Return);

        Assert.Equal("PCFirst", SceneManager.GetActiveScene().name);
        Assert.True(Settings.GoToSettings);
        Settings.Instance.RevertChanges(new Settings());
        Settings.Instance.LoadSettings();
        Assert.Equal(SHQualitySettings.QualityLevelID.Medium, Settings.Instance.SavedQualitySettings);
        Assert.Equal(SHQuality.SHQualityOption.Custom, Settings.Instance.QualitySettings);
        Settings.GoToSettings = false;
    }

    static void Press(KeyCode key)
    {
        Input.PressKey(key);
        TestSetup.Run(0.2f);
    }

    [Fact]
    public void FrameCapAndSpeedrunTimerGoToConfigJsonAndAreReadOnTheNextStart()
    {
        string dir = SaveTests.FreshStart();
        SHGUI gui = TestSetup.NewTerminal();
        gui.LaunchAppByName("APPSetFramecap");
        TestSetup.Run(1f);
        Input.PressKey(KeyCode.Return);
        TestSetup.Run(0.2f);
        new APPSetSpeedrunTimer().OptionSelectedCallback(3);

        Assert.Contains("\"fps_limit\":30", File.ReadAllText(dir + "/config.json"));
        ConfigurationManager.Instance.Config = new ConfigurationManager.SHConfiguration();
        ConfigurationManager.Instance.Load();
        Assert.Equal(3, ConfigurationManager.Instance.Config.speedrun_timer);
        new GameObject("TimeControl").AddComponent<TimeControl>();
        Assert.Equal(30, Application.targetFrameRate);
    }
}
