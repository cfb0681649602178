using System;
using SUPERHOT.Localization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// .T() hands the key to LocalizationManager, which reads the language that the settings hold.
public class LocalizationTests : IDisposable
{
    // What a test changed in the save, the settings and the engine stays out of the tests after it.
    public void Dispose()
    {
        SaveTests.CleanUp();
    }

    [Fact]
    public void TGivesTheLanguagesTextAndKeysWithoutEntryComeBackAsTheyAre()
    {
        SaveTests.FreshStart();

        Assert.Equal("ERROR", "LevelTimeline.02.ERROR".T());
        Assert.Equal("NO.SUCH.KEY", "NO.SUCH.KEY".T());
        Assert.Equal(new[] { "NO.SUCH.KEY" }, "NO.SUCH.KEY".ListT());
    }

    [Fact]
    public void TheCommandLineLanguageSwitchesTheTextsAndAnUnknownOneChangesNothing()
    {
        SaveTests.FreshStart();

        // No Polish file ships, so its keys come back as they are.
        LocalizationLanguageSelector.CommandLineLanguage("pl");
        Assert.Equal(LocalizationLanguageSelector.AvailableLanguage.POL, Settings.Instance.CurrentLanguage);
        Assert.Equal("SHGUIchoice.01.YES", "SHGUIchoice.01.YES".T());

        LocalizationLanguageSelector.CommandLineLanguage("xx");
        Assert.Equal(LocalizationLanguageSelector.AvailableLanguage.POL, Settings.Instance.CurrentLanguage);

        LocalizationLanguageSelector.CommandLineLanguage("EN");
        Assert.Equal("YES", "SHGUIchoice.01.YES".T());
    }

    [Fact]
    public void ALanguagePickedOnTheControlsPageSwitchesTheMenuAndIsSaved()
    {
        SaveTests.FreshStart();
        new GameObject("LocalizationLanguageSelector").AddComponent<LocalizationLanguageSelector>();
        SHGUI gui = TestSetup.NewTerminal();
        gui.LaunchAppByName("APPControlsSettings");
        TestSetup.Run(1f);

        // Down to the language, one to the right (ENG to POL), Escape, and Yes to "apply unsaved changes".
        foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.Escape, KeyCode.Return })
        {
            Input.PressKey(key);
            TestSetup.Run(0.2f);
        }

        Assert.Equal(LocalizationLanguageSelector.AvailableLanguage.POL, Settings.Instance.CurrentLanguage);
        Assert.Equal("SHMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("piOsMenu.directory.01.DIRECTORY", "piOsMenu.directory.01.DIRECTORY".T());
        Assert.Contains("\"CurrentLanguage\":1", (string)SaveManager.Instance.GetValue(SaveManager.Settings));
        LocalizationLanguageSelector.CommandLineLanguage("EN");
    }
}
