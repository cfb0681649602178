// The start: does the engine player's part. It builds the first scene, runs frames (fixed steps plus real time,
// about 60 a second), prints the text that the scene shows and feeds typed keys to Input. Ctrl-C, Ctrl-Q or
// Application.Quit ends it.
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    const double FrameSeconds = 1.0 / 60.0;
    static volatile bool running = true;
    static string shown;

    static int Main()
    {
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            running = false;
        };
        bool terminal = !Console.IsInputRedirected;
        if (!terminal)
            Keys.StartReadingLines();
        // The game's outside services (messages, replay upload) are looked for on this machine unless a setting says otherwise.
        foreach (string setting in new[] { "SUPERSHOUT_ADDRESS", "KILLSTAGRAM_ADDRESS" })
            if (Environment.GetEnvironmentVariable(setting) == null)
                Environment.SetEnvironmentVariable(setting, "http://127.0.0.1:9");
        Boot();
        Stopwatch clock = Stopwatch.StartNew();
        double last = -FrameSeconds;
        while (running && !Keys.QuitTyped && !EngineLoop.QuitRequested)
        {
            if (terminal)
                Keys.ReadConsole();
            Keys.FeedOne();
            double now = clock.Elapsed.TotalSeconds;
            EngineLoop.Step((float)(now - last));
            last = now;
            Show();
            double rest = FrameSeconds - (clock.Elapsed.TotalSeconds - now);
            if (rest > 0)
                Thread.Sleep(TimeSpan.FromSeconds(rest));
        }
        EngineLoop.ApplicationQuit();
        Console.Out.WriteLine();
        return 0;
    }

    // The engine player's start: the prefabs it knows, its scene table, then the first scene.
    internal static void Boot()
    {
        Prefabs.Register();
        SceneManager.SceneBuilder = Scenes.Build;
        SceneManager.SceneNames.Clear();
        SceneManager.SceneNames.AddRange(Scenes.BuildOrder);
        SceneManager.LoadScene(Scenes.BuildOrder[0]);
    }

    // Prints the active texts when they changed: on a terminal over the last picture, else one picture after another.
    static void Show()
    {
        string text = string.Join("\n\n", UnityEngine.Object.FindObjectsOfType<Text>()
            .Where(t => t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text))
            .Select(t => t.text));
        if (text == shown)
            return;
        shown = text;
        if (Console.IsOutputRedirected)
            Console.Out.Write("\f\n" + text + "\n");
        else
            Console.Out.Write("\x1b[H" + text.Replace("\n", "\x1b[K\n") + "\x1b[K\x1b[J");
        Console.Out.Flush();
    }
}
