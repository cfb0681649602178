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

    // The program's start on a save written before it, which SettingsInit reads back.
    static void Boot(bool playedBefore)
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        SaveManager.Instance.SetValue(SaveManager.WasPlayedBefore, playedBefore);
        SaveManager.Instance.Save();
        SaveManager.Instance.SaveData.Clear();
        Program.Boot();
    }

    [Fact]
    public void TheFirstSceneLoadsTheSaveAndOpensTheMenuOnTheTerminal()
    {
        Boot(true);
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
        Boot(false);
        Run(30f, () => SHGUI.current != null && SHGUI.current.GetInteractableView() is APPmessage);
        Run(1f);
        Input.PressKey(KeyCode.Space);
        Run(3f);
        Shows("FirstLaunch.01.YOU_PLAYING_SUPERHOT_YET_I_VE");

        Input.PressKey(KeyCode.Escape);
        Run(2f);
        SHGUIcommanderview menu = (SHGUIcommanderview)SHGUI.current.GetInteractableView();
        Shows("FirstLaunch.10.M_SENDING_YOU_THE_FILES_CHECK");
        int levels = menu.buttons.FindIndex(b => b.ButtonText.StartsWith("LEVELS"));
        // Typed as the host pipes "<down><down><enter>", with no waits between the keys.
        Keys.Parse(string.Concat(System.Linq.Enumerable.Repeat("<down>", levels - menu.currentButton)) + "<enter>");
        for (int i = 0; i < 60; i++)
        {
            Keys.FeedOne();
            EngineLoop.Step(1f / 60f);
        }
        Assert.Equal(levels, menu.currentButton);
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

    // Piped keys as the host reads them, one step a frame. In ADDICTINTRO time nearly stands until the player walks
    // (<hold w 2> holds W for two seconds while the typing goes on), and only then do the first words show; Ctrl-Q ends
    // the program in its turn, after the wait before it.
    [Fact]
    public void APipedHoldWalksThroughTheStillIntroAndCtrlQWaitsItsTurn()
    {
        EngineLoop.Reset();
        SaveManager.Instance.SetValue(SaveManager.WasPlayedBefore, true);
        SceneManager.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("SHMenu");
        Run(1f);
        SHGUI.current.LaunchLevelViaApp(LevelSetup.GetLevelInfoBySceneFileName("BeltatixAddictIntro_P", -1));
        string words = SUPERHOT.Localization.LocalizationManager.Instance.GetLocalized("BeltatixAddictIntro.01.TIME_MOVES_ONLY_WHEN_YOU_MOVE");
        Keys.Parse("<wait 20><hold w 2><wait 5>\x11");
        float seconds = 0f;
        void Feed(float until, bool toWords = false)
        {
            for (; seconds < until && !(toWords && TextManager.THIS.MainText.text.Contains(words)); seconds += 1f / 60f)
            {
                Keys.FeedOne();
                EngineLoop.Step(1f / 60f);
            }
        }
        Feed(24f, true);
        Assert.InRange(seconds, 20f, 22f);
        Assert.True(Input.GetKey(KeyCode.W));
        Feed(24.5f);
        Assert.False(Input.GetKey(KeyCode.W));
        Assert.False(Keys.QuitTyped);
        Feed(25.5f);
        Assert.True(Keys.QuitTyped);
        // The level that the test left loaded is not the next test's.
        LevelSetup.CurrentLevelInfo = null;
    }
}
