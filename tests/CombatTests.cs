using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Weapons, bullets, glass, enemies, endless waves, modifiers and pooling in a level scene as the host builds it.
// Physics is inert: where a step needs a hit, the test delivers the collision the engine would.
public class CombatTests
{
    static void Level(string scene)
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        MainDebug.AnalyticsActive = false;
        LevelSetup.CurrentLevelInfo = null;
        APPlaunchlevel.IsLoadingAlreadyInProgress = false;
        MethodInfo build = typeof(Prefabs).Assembly.GetType("Scenes").GetMethod("Build");
        SceneManager.SceneBuilder = name => build.Invoke(null, new object[] { name });
        SceneManager.LoadScene(scene);
        Run(10);
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            EngineLoop.Step(1f / 60f);
    }

    [Fact]
    public void Scratch()
    {
        Level("BeltatixDarkAlley_P");
        Run(120);
    }
}
