using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Assets.Scripts.Utilities.Replays;
using Utilities.Replays;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

// Achievements, analytics, the game's own servers (messages, Killstagram), input and the debug console.
// The servers are stand-ins on this machine: no test calls any other address.
public class ServicesTests
{
    // Before any test: the servers' addresses point at this machine (port 9, where nothing answers).
    [ModuleInitializer]
    internal static void NoOutsideAddress()
    {
        Environment.SetEnvironmentVariable("KILLSTAGRAM_ADDRESS", "http://127.0.0.1:9");
        Environment.SetEnvironmentVariable("SUPERSHOUT_ADDRESS", "http://127.0.0.1:9");
    }

    // A scene built as the host builds it, for a player who has played before (the menu opens at once).
    static void Scene(string name, Action<string> builder = null)
    {
        SaveTests.FreshStart();
        SaveManager.Instance.SetValue(SaveManager.WasPlayedBefore, true);
        LevelSetup.CurrentLevelInfo = null;
        APPlaunchlevel.IsLoadingAlreadyInProgress = false;
        SceneManager.SceneBuilder = builder ?? Scenes.Build;
        SceneManager.LoadScene(name);
        TestSetup.Run(0.5f);
    }

    // A level as the host builds it, with what the host leaves out: the enemies that its script wakes and the
    // flash on a death.
    static void Level()
    {
        Scene("BeltatixDarkAlley_P", name =>
        {
            Scenes.Build(name);
            BeltatixDarkAlley_PFlowControl script = Object.FindObjectOfType<BeltatixDarkAlley_PFlowControl>();
            if (script == null)
                return;
            script.EnemiesToSpawn = new GameObject("Enemies");
            new GameObject("GlowHitter").AddComponent<GlowHitter>();
        });
    }

    // Frames in real time, so the servers' threads can answer; stops when done holds or after the seconds.
    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds && !done(); t += 1f / 60f)
        {
            EngineLoop.Step(1f / 60f);
            Thread.Sleep(5);
        }
        return done();
    }

    static string Shown()
    {
        return string.Join("\n", Object.FindObjectsOfType<Text>().Select(t => t.text));
    }

    static string FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port;
    }

    static readonly System.Collections.Concurrent.ConcurrentQueue<string> received = new System.Collections.Concurrent.ConcurrentQueue<string>();

    // A stand-in for the game's server on this machine: answers the paths it is given (404 otherwise), for
    // at most the given number of requests and ten seconds, then stops. It keeps each request's path, query
    // and body length in received.
    static string Serve(int requests, params (string path, string body)[] answers)
    {
        string address = FreePort();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(address + "/");
        listener.Start();
        new Thread(() =>
        {
            try
            {
                for (int i = 0; i < requests; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    received.Enqueue(context.Request.Url.PathAndQuery + " " + new StreamReader(context.Request.InputStream).ReadToEnd().Length);
                    string body = answers.FirstOrDefault(a => a.path == context.Request.Url.AbsolutePath).body;
                    context.Response.StatusCode = body != null ? 200 : 404;
                    byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // Closed when its time was up.
            }
            finally
            {
                listener.Close();
            }
        }) { IsBackground = true }.Start();
        Task.Delay(10000).ContinueWith(_ => listener.Close());
        return address;
    }

    static void ForgetKillstagramId()
    {
        typeof(KillstagramIdManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void KatanaKillsCountWithoutSteamAndAreKeptInTheSave()
    {
        SaveTests.FreshStart();
        AchievementSerializer.Instance.Initialize();
        new GameObject("SteamTestAchievement").AddComponent<SteamTestAchievement>();
        TestSetup.Run(0.1f);

        AchievementKatanaKill katanaKill = new AchievementKatanaKill();
        katanaKill.Tick();
        katanaKill.Tick();
        SaveManager.Instance.Save();

        SaveManager.Instance.SaveData.Clear();
        AchievementSerializer.Instance.Initialize();
        SaveManager.Instance.Load();
        Assert.Equal(2, AchievementSerializer.Instance.Stats.Katana.kills);
    }

    [Fact]
    public void TheMenuSendsTheSurveyAndADeathSendsThePlaythrough()
    {
        MainDebug.AnalyticsActive = true;
        Scene("SHMenu");
        Assert.Contains(Analytics.SentEvents, e => e.Key == "EnvironmentSurvey" && e.Value["Language"] != null);
        Level();

        PlayerActions.CURRENT.Kill(Vector3.forward);
        var sent = Analytics.SentEvents.Last();
        Assert.Equal("LevelPlaythrough", sent.Key);
        Assert.StartsWith("BeltatixDarkAlley_P", (string)sent.Value["LevelName"]);
        Assert.Equal(false, sent.Value["AttemptSuccessful"]);
    }

    [Fact]
    public void MessagesFromTheServerShowOnScreen()
    {
        ForgetKillstagramId();
        SupershoutClient.Address = KillstagramController.FrontendAddress = Serve(3, ("/api/id", "[\"id7\",\"token7\"]"), ("/api/Messages/id7", "[\"HELLO THERE\",\"SECOND\"]"));
        Scene("SHMenu");

        Assert.True(RunUntil(() => Shown().Contains("HELLO THERE"), 5f));
        // The next message follows about a second later.
        Assert.True(RunUntil(() => Shown().Contains("SECOND"), 1.5f));
        Assert.Equal("id7", KillstagramIdManager.Instance.GetCachedKillstagramId());
    }

    [Fact]
    public void WithTheMessagesServerDownOrAnsweringBadlyNothingShowsAndTheGameGoesOn()
    {
        ForgetKillstagramId();
        string server = Serve(4, ("/api/id", "[\"id7\",\"token7\"]"), ("/api/Messages/id7", "null"));
        KillstagramController.FrontendAddress = server;
        SupershoutClient.Address = FreePort();
        Scene("SHMenu");
        Assert.True(RunUntil(() => KillstagramIdManager.Instance.GetCachedKillstagramId() != null, 5f));
        RunUntil(() => false, 0.5f);

        SupershoutClient.Address = server;
        Assert.True(RunUntil(() => received.Contains("/api/Messages/id7 0"), 5f));
        RunUntil(() => false, 0.5f);
        Assert.DoesNotContain("null", Shown());
    }

    [Fact]
    public void KillstagramOpensTheUsersPageOrSaysTheServerIsUnreachable()
    {
        ForgetKillstagramId();
        KillstagramController.FrontendAddress = FreePort();
        SaveTests.FreshStart();
        TestSetup.NewTerminal().LaunchAppByName("APPkillstagram");
        RunUntil(() => false, 6f);
        Assert.Contains("APPkillstagram.commandText.02.FAILED_TO_REACH_SERVER".T(), Shown());

        KillstagramController.FrontendAddress = Serve(1, ("/api/id", "[\"id7\",\"token7\"]"));
        StringWriter log = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(log);
        SHGUI.current.PopView();
        SHGUI.current.LaunchAppByName("APPkillstagram");
        RunUntil(() => log.ToString().Contains("OpenURL"), 8f);
        Console.SetError(stderr);
        Assert.Contains(KillstagramController.FrontendAddress + "/u/id7/token7", log.ToString());
    }

    // After a level its replay plays; F5 opens the editor, F5 again captures the replay once through and uploads the
    // clip with the level's kills, and the editor says so.
    [Fact]
    public void AnEditedReplayIsUploadedWithItsKills()
    {
        Scene("LevelTest#59 LabEndless2");
        LevelSetup.CurrentGameKills = 3;
        Assets.Scripts.Levels.LevelFlowControl.Instance.PlaybackMostRecentReplayForCurrentLevel();
        Input.PressKey(KeyCode.F5);
        TestSetup.Run(0.5f);
        KillstagramController.FrontendAddress = Serve(1, ("/api/replays", "ok"));
        Input.PressKey(KeyCode.F5);
        Assert.True(RunUntil(() => received.Any(r => r.StartsWith("/api/replays?") && r.Contains("&kills=3&fps=60")), 10f));
        Assert.True(RunUntil(() => Shown().Contains("EDITREPLAY_UPLOADCOMPLETE".T()), 2f));
    }

    [Fact]
    public void EscapeInALevelGoesBackToTheMenuAndKeepsTheLevel()
    {
        Level();
        Input.PressKey(KeyCode.Escape);
        TestSetup.Run(3f);
        Assert.Equal("SHMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("BeltatixDarkAlley_P", ((LevelInfo)SaveManager.Instance.SaveData["lastPlayedLevel"]).SceneFileName);
    }

    [Fact]
    public void TheDebugConsoleRunsGodModeFromTheBackQuoteKey()
    {
        Level();
        MainDebug.allowDebugKeys = true;
        Input.PressKey(KeyCode.BackQuote, "");
        TestSetup.Run(0.2f);
        Assert.NotNull(AppSHConsole.Instance);
        foreach (char c in "god true\r")
            Input.PressKey(KeyCode.None, c.ToString());
        TestSetup.Run(0.5f);
        Assert.True(PlayerActions.CURRENT.LaughsInTheFaceOfDeath);

        foreach (char c in "kill nobody\r")
            Input.PressKey(KeyCode.None, c.ToString());
        TestSetup.Run(0.5f);
        Assert.Contains("no object called nobody", Shown());
        Input.PressKey(KeyCode.Escape);
        TestSetup.Run(0.1f);
        MainDebug.allowDebugKeys = false;
        Assert.Null(AppSHConsole.Instance);
    }
}
