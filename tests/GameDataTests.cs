/*
 * Checks that the level lists LevelSetup reads name a scene for every LevelTimeline subclass, that
 * the gameplay modifier and challenge tables are filled in, and that the piOS menu shows the
 * folder tree. The test points GAME_DATA_PATH at a new Guid-named folder under the temp path,
 * resets the engine loop so exceptions reach the test, and builds an SHMenu scene holding
 * LevelSetup and SHGUI. One frame step then lets those components start before the asserts read
 * the static level lists.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// GameData.xml and FolderStructure.xml as LevelSetup and the piOS menu read them.
public class GameDataTests
{
    static bool ScriptOfScene(Type script, string scene)
    {
        // For the scene "LevelTest#77 HackerRoom" this gives "LevelTest77_HackerRoomFlowControl".
        string expected = scene.Replace(' ', '_').Replace("#", string.Empty) + "FlowControl";
        // A script named with that text followed by "Variant" and any suffix also counts as the
        // scene's script.
        return script.Name == expected || script.Name.StartsWith(expected + "Variant");
    }

    [Fact]
    public void GameDataListsEveryLevelScriptAndTheMenuShowsTheFolderTree()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gamecore-data-" + Guid.NewGuid()));
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        LevelSetup.CurrentLevelInfo = null;
        SceneManager.SceneBuilder = name =>
        {
            new GameObject("LevelSetup").AddComponent<LevelSetup>();
            new GameObject("SHGUI").AddComponent<SHGUI>();
        };
        SceneManager.LoadScene("SHMenu");
        EngineLoop.Step(1f / 60f);

        Assert.Equal("SHMenu", LevelSetup.Levels[0].SceneFileName);
        // Story and endless levels are searched together, so a script may belong to either list.
        foreach (Type script in typeof(LevelTimeline).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(LevelTimeline))))
        {
            Assert.True(LevelSetup.Levels.Concat(LevelSetup.EndlessLevels).Any(l => ScriptOfScene(script, l.SceneFileName)), script.Name + " has no level");
        }
        Assert.True(LevelSetup.EndlessLevels.Count >= 2);
        Assert.All(GameplayModifiers.AllMods, m => Assert.NotNull(m.Mod));
        // Each public bool instance field of GameplayModifiers needs an entry in AllMods whose Mod
        // has the same name.
        Assert.All(typeof(GameplayModifiers).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(bool)),
            f => Assert.Contains(GameplayModifiers.AllMods, m => m.Mod.Name == f.Name));
        Assert.All(GameplayModifiers.AllChallenges, c => Assert.All(c.ModFields, m => Assert.NotNull(m)));

        // The menu is built straight from the folder tree, before its own Start would run; an intro effect that an
        // earlier test left in the save is not this scene's to play.
        SaveManager.Instance.SetValue(SaveManager.MenuStartInterpolator, null);
        // ForceStart returns the root view, whose buttons are the top-level folders.
        SHGUIcommanderview root = new GameObject("menu").AddComponent<piOsMenu>().ForceStart();
        foreach (string folder in new[] { "LEVELS", "ENDLESS", "MODS", "REPLAYS", "APPS", "ART", "SETTINGS" })
        {
            Assert.Contains(root.buttons, b => b.ButtonText.StartsWith(folder));
        }
        XDocument tree = XDocument.Parse(Resources.Load<TextAsset>("FolderStructure").text);
        // Each entry's name fits the 12 columns before the menu's '│', so the columns line up.
        Assert.All(tree.Descendants("item"), i => Assert.True(((string)i.Attribute("name")).T().Length <= 12, (string)i.Attribute("name")));
        // Items of type "app" whose appclass is APPquit are left out of the class lookup.
        foreach (XElement app in tree.Descendants("item").Where(i => (string)i.Attribute("type") == "app" && (string)i.Attribute("appclass") != "APPquit"))
        {
            Assert.NotNull(typeof(LevelTimeline).Assembly.GetType((string)app.Attribute("appclass")));
        }
    }
}
