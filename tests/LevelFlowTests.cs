using System.Collections.Generic;
using Assets.Scripts.Levels;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A level scene as the host builds it, with a level script whose steps go through LevelFlowControl.
public class GameCoreTestLevelFlowControl : LevelTimeline
{
    public static List<KeyValuePair<string, float>> Steps = new List<KeyValuePair<string, float>>();

    public override void Start()
    {
        Init();
        WaitForLevelLoad();
        Record("loaded");
        ExecuteFunction(() => flow.DisplayOverlayTextIgnorePlayersDeath("ONE|TWO", 0.5f));
        WaitUntilNoTextOnScreen();
        Record("text gone");
        Wait(1f);
        Record("scaled wait over");
        WaitRealtime(1f);
        Record("real wait over");
        ImplementedAction(() => flow.LoadNextLevel());
    }

    void Record(string step)
    {
        ExecuteFunction(() => Steps.Add(new KeyValuePair<string, float>(step, Time.unscaledTime)));
    }
}

public class LevelFlowTests
{
    // A level scene named after its script (as LevelTimeline checks) with the managers that the level's steps
    // reach; the scenes it loads are noted.
    internal static void Load(System.Type script, List<string> loaded, System.Action extra = null)
    {
        System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gamecore-flow-" + System.Guid.NewGuid()));
        TestSetup.FreshScene();
        string scene = script.Name.Replace("FlowControl", string.Empty);
        SceneManager.SceneBuilder = name =>
        {
            loaded.Add(name);
            if (name != scene)
                return;
            new GameObject("LevelSetup").AddComponent<LevelSetup>();
            new GameObject("_TextOverlay").AddComponent<TextManager>();
            new GameObject("SHGUI").AddComponent<SHGUI>();
            // Its Update follows the player, whom this scene has none of; its sounds still play.
            new GameObject("AudioManager").AddComponent<AudioManager>().enabled = false;
            new GameObject("TutorialManager").AddComponent<TutorialManager>();
            new GameObject("CameraEffectsManager").AddComponent<Utilities.CameraEffects.CameraEffectsManager>();
            GameObject flow = new GameObject("LevelFlowControl");
            flow.transform.parent = new GameObject("FlowControl").transform;
            flow.AddComponent<LevelFlowControl>();
            flow.AddComponent(script);
            if (extra != null)
                extra();
        };
        SceneManager.LoadScene(scene);
        EngineLoop.Step(1f / 60f);
    }

    [Fact]
    public void StepsRunInOrderShowTheirTextWaitInScaledAndRealTimeAndLoadTheNextLevel()
    {
        GameCoreTestLevelFlowControl.Steps.Clear();
        SaveManager.Instance.SaveData.Remove("GameCoreTestLevelPlayCount");
        List<string> loaded = new List<string>();
        Load(typeof(GameCoreTestLevelFlowControl), loaded);
        Time.timeScale = 0.5f;

        List<string> shown = new List<string>();
        for (int frame = 0; frame < 60 * 12 && loaded.Count < 2; frame++)
        {
            EngineLoop.Step(1f / 60f);
            string text = TextManager.THIS != null ? TextManager.THIS.MainText.text : string.Empty;
            if (text != string.Empty && (shown.Count == 0 || shown[shown.Count - 1] != text))
            {
                shown.Add(text);
            }
        }

        List<KeyValuePair<string, float>> steps = GameCoreTestLevelFlowControl.Steps;
        Assert.Equal(new[] { "loaded", "text gone", "scaled wait over", "real wait over" }, steps.ConvertAll(s => s.Key));
        Assert.Equal(new[] { "ONE", "TWO" }, shown);
        // One second of game time at half speed takes two seconds.
        Assert.InRange(steps[2].Value - steps[1].Value, 1.9f, 2.2f);
        Assert.InRange(steps[3].Value - steps[2].Value, 0.95f, 1.2f);
        // A scene that GameData does not list counts as the start, so the next level is the second story level.
        Assert.Equal(new[] { "GameCoreTestLevel", LevelSetup.Levels[1].SceneFileName }, loaded);
        // The last step is polled every frame until the next scene comes; the level counts as played once.
        Assert.Equal(1, SaveManager.Instance.GetValue("GameCoreTestLevelPlayCount", 0));
    }

    // Quick notes sound the shutter unless they are silent, a black-fading word darkens to black over its time, and
    // the second subtitle blinks when asked.
    [Fact]
    public void TheWordsOnScreenSoundFadeAndBlinkAsTheirCallersAsk()
    {
        TestSetup.FreshScene();
        new GameObject("AudioManager").AddComponent<AudioManager>().enabled = false;
        new GameObject("_TextOverlay").AddComponent<TextManager>();
        System.Func<int> shutters = () => System.Array.FindAll(Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "R_Migawka").Length;
        TextManager.DisplayQuick("QUIET", true, 1f);
        Assert.Equal(0, shutters());
        TextManager.THIS.ClearOnlyMainText();
        TextManager.DisplayQuick("LOUD", false, 1f);
        Assert.Equal(1, shutters());

        TestSetup.Run(0.5f);
        Assert.InRange(TextManager.THIS.MainText.color.r, 0.4f, 0.6f);

        TextManager.SetSubtitle2("NEWS", true);
        HashSet<bool> seen = new HashSet<bool>();
        TestSetup.Run(1f, () => seen.Add(TextManager.THIS.Subtitle2.enabled) && seen.Count == 2);
        Assert.Equal(2, seen.Count);
    }
}
