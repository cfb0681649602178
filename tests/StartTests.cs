using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSetup;

public class StartTests
{
    [Fact]
    public void TheFirstSceneLoadsTheSaveAndOpensTheMenuOnTheTerminal()
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        SaveManager.Instance.SetValue(SaveManager.WasPlayedBefore, true);
        SaveManager.Instance.Save();
        SaveManager.Instance.SaveData.Clear();

        Program.Boot();
        Run(3f);

        Assert.Equal("SHMenu", SceneManager.GetActiveScene().name);
        // The save written before the start was read back by SettingsInit, so the menu opens, not the first-launch story.
        Assert.Equal(true, SaveManager.Instance.GetValue(SaveManager.WasPlayedBefore, false));
        Assert.NotNull(Object.FindObjectOfType<piOsMenu>());
        Assert.Contains("LEVELS", SHGUI.current.GetComponent<UnityEngine.UI.Text>().text);
    }
}
