using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSetup;

// The terminal's apps and story scripts, opened from the menu as the host builds it (Scenes.Build).
public class AppsTests : System.IDisposable
{
    static readonly List<string> loaded = new List<string>();

    static void Start(string scene)
    {
        TestSetup.FreshScene();
        // The level list as GameData gives it: earlier tests may have left a level's ID changed.
        LevelSetup.Levels.Clear();
        GameplayModifiers.CurrentChallenge = null;
        loaded.Clear();
        SaveManager.Instance.SetValue(SaveManager.WasPlayedBefore, true);
        // The menu and the story scene are built; the scene that the story ends in is only noted.
        SceneManager.SceneBuilder = name =>
        {
            loaded.Add(name);
            if (loaded.Count <= 2)
                Scenes.Build(name);
        };
        SceneManager.LoadScene(scene);
        Run(10f, () => Top() is SHGUIcommanderview);
    }

    // The level that the test left loaded is not the next test's, nor is a finished story.
    public void Dispose()
    {
        LevelSetup.CurrentLevelInfo = null;
        GameplayModifiers.CurrentChallenge = null;
        SaveManager.Instance.SaveData.Remove(SaveManager.StoryModeFinished);
    }

    static SHGUIview Top()
    {
        return SHGUI.current == null ? null : SHGUI.current.GetInteractableView();
    }

    static void Press(KeyCode key, float wait = 0.3f)
    {
        Input.PressKey(key);
        Run(wait);
    }

    // Walks the open folder's list to the entry and opens it with Enter.
    static void Open(string entry, float wait = 1f)
    {
        SHGUIcommanderview list = (SHGUIcommanderview)Top();
        int index = list.buttons.FindIndex(b => b.ButtonText.StartsWith(entry));
        Assert.True(index >= 0, entry + " is not in the list");
        while (list.currentButton < index)
            Press(KeyCode.DownArrow, 0.05f);
        while (list.currentButton > index)
            Press(KeyCode.UpArrow, 0.05f);
        Press(KeyCode.Return, wait);
    }

    static string Shown()
    {
        return TextManager.THIS.MainText.text;
    }

    [Fact]
    public void TheMenuOpensAFolderAndAnAppThatClosesBackToIt()
    {
        Start("SHMenu");
        Open("APPS");
        SHGUIcommanderview apps = (SHGUIcommanderview)Top();
        Assert.Contains(apps.buttons, b => b.ButtonText.StartsWith("cube.exe"));
        Open("cube.exe");
        Assert.IsType<APPcube>(Top());
        // Its rays meet the cube's mesh 100 units ahead: a cube shaded by depth (above the scrolling label), which turns.
        string Picture() => string.Join("\n", SHGUI.current.forgroundText.text.Split('\n').Take(SHGUI.current.resolutionY - 2));
        string cube = Picture();
        Assert.InRange(cube.Count(c => "█▓▒░".IndexOf(c) >= 0), 50, 400);
        Run(1f);
        Assert.NotEqual(cube, Picture());
        Press(KeyCode.Escape, 2f);
        Assert.Same(apps, Top());

        // backers.exe lifts its cover off the morphing art after 13 s and the art flies in: it keeps to the screen's
        // rows.
        Open("backers.exe", 16f);
        Assert.IsType<APPcredits2>(Top());
        Assert.Equal(SHGUI.current.resolutionY, SHGUI.current.forgroundText.text.Split('\n').Length);
    }

    [Fact]
    public void EnterOnAModSwitchesItInTheSaveAndTheGameAndAgainOff()
    {
        Start("SHMenu");
        SaveManager.Instance.SetValue(SaveManager.StoryModeFinished, true);
        Open("MODS");
        Open("BIGHEAD", 0.3f);
        SHGUIcommanderbutton mod = ((SHGUIcommanderview)Top()).buttons.Find(b => b.ButtonText.StartsWith("BIGHEAD"));
        Assert.True(mod.Active);
        Assert.True(GameplayModifiers.CURRENT.BigHead);
        // What a restart reads: the file alone.
        SaveManager.Instance.SaveData.Clear();
        SaveManager.Instance.Load();
        Assert.Equal(true, SaveManager.Instance.GetValue("BigHead"));

        Press(KeyCode.Return);
        Assert.False(mod.Active);
        Assert.False(GameplayModifiers.CURRENT.BigHead);
        Assert.Equal(false, SaveManager.Instance.GetValue("BigHead"));
    }

    [Fact]
    public void TheGraphicsPresetIsSavedAndThePageOpensAgainFromTheMenu()
    {
        Start("SHMenu");
        SceneManager.SceneBuilder = name =>
        {
            loaded.Add(name);
            if (name != "PCFirst")
                Scenes.Build(name);
        };
        Open("SETTINGS");
        Open("graphics");
        Assert.Equal("APPGraphicsSettings", Top().GetType().Name);
        // Down past gamma and vsync to the preset, one step lower (Best to Fast, which sets the shadows to
        // Undefined), Escape, and Yes to "apply unsaved changes": the first scene loads again.
        foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.LeftArrow })
            Press(key, 0.05f);
        Assert.Equal(SHQuality.SHQualityOption.Fast, Settings.Instance.QualitySettings);
        Press(KeyCode.Escape);
        Press(KeyCode.Return);
        Run(10f, () => loaded.Count > 1);
        Assert.Equal("PCFirst", loaded[1]);

        // SettingsInit keeps its start done for the whole run, so the test does its part of a new start: the saved
        // settings read back, then the menu, which opens at the settings, where the saved page opens again.
        Settings.Instance.RevertChanges(new Settings());
        Settings.Instance.LoadSettings();
        SceneManager.LoadScene("SHMenu");
        Run(10f, () => Top() is SHGUIcommanderview);
        Open("graphics");
        Assert.Equal("APPGraphicsSettings", Top().GetType().Name);
        Assert.Equal(Assets.Scripts.SHQualitySettings.QualityLevelID.Undefined, Settings.Instance.SavedQualitySettings);
        Settings.Instance.RevertChanges(new Settings());
    }

    // A lua item runs its script (StreamingAssets) through NLua; the script binds its function, which the game calls
    // with "Hello" and which logs it back.
    [Fact]
    public void TheLuaItemRunsItsScriptWhichIsCalledBack()
    {
        Start("SHMenu");
        Open("APPS");
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter stderr = System.Console.Error;
        System.Console.SetError(log);
        Open("lua.exe", 0.1f);
        System.Console.SetError(stderr);
        Assert.Contains("Hello", log.ToString());
    }

    [Fact]
    public void TheClickerAlternatesSuperAndHotAndFastClickingLaunchesTheNextLevel()
    {
        Start("SHMenu");
        Open("APPS");
        SHGUIcommanderview apps = (SHGUIcommanderview)Top();
        // clicker1.exe counts on F, each word showing for 2 s; it turns the menu's crosshair off while it runs.
        Open("clicker1.exe");
        Assert.IsType<APPshclicker>(Top());
        Press(KeyCode.F, 2.1f);
        Press(KeyCode.F);
        Assert.Equal("HOT", Shown());
        Press(KeyCode.Escape, 2f);
        Assert.Same(apps, Top());

        Open("clicker.exe");
        Assert.IsType<APPShClicker2>(Top());
        string next = LevelSetup.GetNextLevelInfo().SceneFileName;
        Press(KeyCode.Space, 1f);
        string first = Shown();
        Press(KeyCode.Space, 1f);
        Assert.Equal(new[] { "HOT", "SUPER" }, new[] { first, Shown() }.OrderBy(s => s));

        Input.PressKey(KeyCode.Space);
        Run(0.05f);
        Input.PressKey(KeyCode.Space);
        Run(0.05f);
        Input.PressKey(KeyCode.Space);
        Run(20f, () => loaded.Count > 1);
        Assert.Equal(next, loaded[1]);
    }

    // The last menu's ways in, the exploit and the story's own entry (as play.exe after a reset), lead to the first level.
    [Theory]
    [InlineData("h4ck.exe")]
    [InlineData("superhot.exe")]
    public void RebootResetsTheStoryAndFirstLaunchPlaysToTheNextLevel(string entry)
    {
        Start("SHMenu");
        Open("reboot.exe");
        Run(20f, () => loaded.Count > 1);
        Assert.Equal("FirstLaunch", loaded[1]);
        Assert.False((bool)SaveManager.Instance.GetValue(SaveManager.WasPlayedBefore, false));
        // Escape dismisses the incoming message, then leaves the chat, up to the last menu before the queued next level.
        for (int i = 0; i < 30 && !(Top() is SHGUIcommanderview && SHGUI.current.viewQueue.All(v => v is APPnextlevel)); i++)
            Press(KeyCode.Escape, 0.5f);
        Open(entry);
        Run(30f, () => loaded.Count > 2);
        Assert.Equal("BeltatixAddictIntro_P", loaded[2]);
    }

    [Fact]
    public void TheCreditsRollToTheirEndAndOpenTheMenuWithTheChallenges()
    {
        Start("SHMenu");
        SHGUI.current.LaunchLevelViaApp("_SEGWAYSTUBCredits");
        Run(20f, () => loaded.Count > 1);
        Assert.Equal("_SEGWAYSTUBCredits", loaded[1]);
        Assert.Contains(1337, SaveManager.Instance.GetTags());
        for (int i = 0; i < 120 && !(Top() is SHGUIcommanderview); i++)
            Press(KeyCode.Space, 1f);
        Assert.Contains(((SHGUIcommanderview)Top()).buttons, b => b.ButtonText.StartsWith("CHALLENGES"));
    }

    // A segue that names its scene goes there; one that goes on loads the level after it, not the one after that.
    [Theory]
    [InlineData("SEG_WELCOMEBACK", "MenuNC")]
    [InlineData("SEG_THATWASCLOSE", "BeltatixDesperadosBar_P")]
    public void ASegueEndsInTheSceneItNames(string segue, string next)
    {
        Start("SHMenu");
        SHGUI.current.LaunchLevelViaApp(segue);
        Run(60f, () => loaded.Count > 2);
        Assert.Equal(new[] { "SHMenu", segue, next }, loaded);
    }
}
