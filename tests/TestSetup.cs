using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its objects and clock in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    // Before any test: saves go to a fresh folder, never into the player's own save, and the prefabs that
    // the game loads by path are registered as the host registers them.
    [ModuleInitializer]
    internal static void Prepare()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        Prefabs.Register();
    }

    public static void Init() { }

    // Runs the engine's frames, 60 to a second of real time, for the given seconds.
    internal static void Run(float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 60f)
            EngineLoop.Step(1f / 60f);
    }
}
