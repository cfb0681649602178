using System;
using System.IO;
using Xunit;

// The engine stand-in keeps its objects and clock in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    // Each test run saves into a fresh folder, never into the player's own save.
    static TestSetup()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
    }

    public static void Init() { }
}
