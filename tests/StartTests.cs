using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSetup;

public class StartTests : System.IDisposable
{
    // The next start loads the save again, as a new process does (SettingsInit loads it only on its first start).
    public void Dispose()
    {
        typeof(SettingsInit).GetField("gameInitialized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
    }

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

    // The first start plays FirstLaunch's queue: after a key the incoming message gives way to the chat, the chat to the
    // menu that sends the files, and a folder closed in that menu leaves the menu where it is.
    [Fact]
    public void TheFirstStartShowsTheChatAfterTheIncomingMessageThenTheMenuThatSendsTheFiles()
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        SaveManager.Instance.SetValue(SaveManager.WasPlayedBefore, false);
        SaveManager.Instance.Save();

        Program.Boot();
        for (int i = 0; i < 600 && !(SHGUI.current != null && SHGUI.current.GetInteractableView() is APPmessage); i++)
            Run(0.05f);
        Run(1f);
        Input.PressKey(KeyCode.Space);
        Run(3f);
        Shows("FirstLaunch.01.YOU_PLAYING_SUPERHOT_YET_I_VE");

        Input.PressKey(KeyCode.Escape);
        Run(2f);
        SHGUIcommanderview menu = (SHGUIcommanderview)SHGUI.current.GetInteractableView();
        Shows("FirstLaunch.10.M_SENDING_YOU_THE_FILES_CHECK");
        int levels = menu.buttons.FindIndex(b => b.ButtonText.StartsWith("LEVELS"));
        while (menu.currentButton < levels)
        {
            Input.PressKey(KeyCode.DownArrow);
            Run(0.1f);
        }
        Input.PressKey(KeyCode.Return);
        Run(1f);
        Assert.NotSame(menu, SHGUI.current.GetInteractableView());
        Input.PressKey(KeyCode.Escape);
        Run(3f);
        Assert.Same(menu, SHGUI.current.GetInteractableView());
        Assert.Equal("FirstLaunch", SceneManager.GetActiveScene().name);
    }

    // Each word of the text is on the terminal (the file transfer's noise may cover the blanks between them).
    static void Shows(string key)
    {
        foreach (string word in key.T().Split(' '))
            Assert.Contains(word, SHGUI.current.GetComponent<UnityEngine.UI.Text>().text);
    }
}
