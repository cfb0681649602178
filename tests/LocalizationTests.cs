using UnityEngine;
using Xunit;

// .T() hands the key to LocalizationManager, which reads the language that the settings hold.
public class LocalizationTests
{
    [Fact]
    public void TGivesTheLanguagesTextAndKeysWithoutEntryComeBackAsTheyAre()
    {
        System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gamecore-localization-" + System.Guid.NewGuid()));
        EngineLoop.Reset();
        Settings.Instance.CurrentLanguage = LocalizationLanguageSelector.AvailableLanguage.ENG;

        Assert.Equal("ERROR", "LevelTimeline.02.ERROR".T());
        Assert.Equal("NO.SUCH.KEY", "NO.SUCH.KEY".T());
        Assert.Equal(new[] { "NO.SUCH.KEY" }, "NO.SUCH.KEY".ListT());

        bool found = true;
        LocalizationManager.Instance.GetLocalized("NO.SUCH.KEY", ref found);
        Assert.False(found);

        // No Polish file ships, so its keys come back as they are.
        Settings.Instance.CurrentLanguage = LocalizationLanguageSelector.AvailableLanguage.POL;
        Assert.Equal("LevelTimeline.02.ERROR", "LevelTimeline.02.ERROR".T());
        Settings.Instance.CurrentLanguage = LocalizationLanguageSelector.AvailableLanguage.ENG;
    }
}
