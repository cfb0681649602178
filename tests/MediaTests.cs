using SHReplays;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestSetup;

// Sound, music, speedrun timers, the video player, attract mode, the legacy menu, replays after a level and the
// editor prototypes, in scenes as the host builds them.
public class MediaTests
{
    static void Load(string scene, System.Action extra = null)
    {
        TestSetup.FreshScene();
        SceneManager.SceneBuilder = name =>
        {
            Scenes.Build(name);
            // The host's levels hold no enemies for their scripts to spawn; none of these jobs fights.
            foreach (LevelTimeline script in Object.FindObjectsOfType<LevelTimeline>())
                script.enabled = false;
            if (extra != null)
                extra();
        };
        SceneManager.LoadScene(scene);
        Run(0.5f);
    }

    // One frame, where a job is followed frame by frame.
    const float Frame = 1f / 60f;

    // J21: the level's music loops on the music channel once the level has loaded; the mixer's pitch follows the time scale.
    [Fact]
    public void LevelMusicLoopsAndSoundsSlowWithTime()
    {
        Load("BeltatixDarkAlley_P");
        AudioSource music = AudioManager.Instance.Loops.Find(s => s.clip == AudioManager.AudioClips["MUSIC_1"]);
        Assert.NotNull(music);
        Assert.True(music.isPlaying);
        Assert.Equal(AudioManager.Instance.mixerMusic, music.outputAudioMixerGroup);

        // At full time (a time shifter's, as while the player moves) the sounds play at their pitch.
        TimeControl.GetNewInstantTimeShifter().CurrentTimeModifier = 1f;
        Run(1f);
        float pitch;
        AudioManager.Instance.mixer.GetFloat("Pitch", out pitch);
        Assert.Equal(1f, pitch);

        // With no time shifter left, game time stops and the sounds sink to their lowest pitch.
        TimeControl.TerminateAllTimeShifters();
        Run(1.5f);
        AudioManager.Instance.mixer.GetFloat("Pitch", out pitch);
        Assert.InRange(pitch, 0.29f, 0.31f);
    }

    // J18: with both timers on, real time and level time are shown while playing and stop at the level's win.
    [Fact]
    public void SpeedrunTimersCountUntilTheLevelIsWon()
    {
        ConfigurationManager.Instance.Config.speedrun_timer = 3;
        Load("BeltatixDarkAlley_P");
        ConfigurationManager.Instance.Config.speedrun_timer = 0;
        SpeedrunTimers timers = Object.FindObjectOfType<SpeedrunTimers>();
        Text rt = timers.SpeedrunTimerRT, vt = timers.SpeedrunTimerVT;
        Run(1f);
        Assert.True(rt.enabled && vt.enabled);
        // Real time since the timers started; level time nearly stands while the player stands still.
        Assert.Matches(@"^RT:00:01\.[0-9]{3}$", rt.text);
        Assert.Matches(@"^VT:00:00\.[0-9]{3}$", vt.text);
        Assert.InRange(float.Parse(rt.text.Substring(6)), 1.45f, 1.51f);
        Assert.InRange(float.Parse(vt.text.Substring(6)), 0.01f, 0.5f);

        PlayerActions.CURRENT.state = PlayerState.LevelWin;
        string shown = rt.text;
        Run(1f);
        Assert.Equal(shown, rt.text);
    }

    // J17: after a level its replay plays through BralarixPlayer; F5 opens the editor, holding F marks a clip, the
    // keypad's plus writes a screenshot, E captures the clip frame by frame and its upload, with no server, fails back
    // to the editor.
    [Fact]
    public void ReplayAfterALevelIsTrimmedCapturedAndItsUploadFailsBackToTheEditor()
    {
        Utilities.Replays.ReplayRecorder recorder = null;
        // No server listens there.
        string address = Assets.Scripts.Utilities.Replays.KillstagramController.FrontendAddress;
        Assets.Scripts.Utilities.Replays.KillstagramController.FrontendAddress = "http://127.0.0.1:9";
        Load("BeltatixDarkAlley_P", () => recorder = Camera.main.GetComponent<Utilities.Replays.ReplayRecorder>());
        // The level's (recorded) time runs in full, as while the player moves.
        TimeControl.forcedTimeScale = 1f;
        Run(2f);
        Assets.Scripts.Levels.LevelFlowControl.Instance.PlaybackMostRecentReplayForCurrentLevel();
        BralarixPlayer player = BralarixPlayer.Current;
        Assert.True(player.playback);
        Assert.InRange(SHReplaysManager.Instance.ReplayTotalTime, 1.5f, 3f);
        Run(1f);
        Assert.InRange(player.currentTime, 0.7f, 0.8f);

        string folder = Application.dataPath + "/screenshots";
        string[] before = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder) : new string[0];
        Input.PressKey(KeyCode.KeypadPlus);
        Run(Frame);
        string shot = Assert.Single(System.Linq.Enumerable.Except(System.IO.Directory.GetFiles(folder, "*.png"), before));
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, System.IO.File.ReadAllBytes(shot)[..4]);
        System.IO.File.Delete(shot);

        Input.PressKey(KeyCode.F5);
        Run(Frame);
        Assert.True(player.Editing);
        Input.SetKey(KeyCode.F, true);
        Run(1f);
        Input.SetKey(KeyCode.F, false);
        Run(2 * Frame);
        Assert.True(player.IsTrimmed && player.playTrimmed);
        Assert.InRange(player.trimEnd - player.trimStart, 0.2f, 0.3f);
        // The clip plays round and round within its marks.
        for (int frame = 0; frame < 90; frame++)
        {
            Run(Frame);
            Assert.InRange(player.currentTime, player.trimStart, player.trimEnd + 0.02f);
        }

        Input.PressKey(KeyCode.E);
        Run(2 * Frame);
        Assert.True(player.capturingReplay);
        for (int frame = 0; frame < 600 && player.capturingReplay; frame++)
        {
            // The engine's part: the main camera has drawn.
            recorder.OnPostRender();
            Run(Frame);
        }
        Assert.False(player.capturingReplay);
        Assert.NotEmpty(Utilities.Replays.ReplayManager.Instance.Frames);
        string error = LocalizationAccessHelperExtensions.T("EDITREPLAY_UPLOADERROR");
        // The upload runs on its own thread, in wall-clock time.
        for (int frame = 0; frame < 1000 && TextManager.THIS.StaticSubtitle.text != error; frame++)
        {
            System.Threading.Thread.Sleep(10);
            Run(Frame);
        }
        Assert.Equal(error, TextManager.THIS.StaticSubtitle.text);
        Run(2f);
        Assert.True(player.Editing && player.playback);
        Assets.Scripts.Utilities.Replays.KillstagramController.FrontendAddress = address;
        player.StopPlayback();
    }

    // F5 opens the replay editor with no clip marked, in TurboFresh: its prompts show from the first frames.
    [Fact]
    public void TheReplayEditorShowsItsPromptsWhenItOpens()
    {
        Load("BeltatixDarkAlley_P");
        TimeControl.forcedTimeScale = 1f;
        Run(2f);
        Assets.Scripts.Levels.LevelFlowControl.Instance.PlaybackMostRecentReplayForCurrentLevel();
        Run(1f);
        Input.PressKey(KeyCode.F5);
        Run(0.5f);
        Assert.True(BralarixPlayer.Current.Editing);
        Assert.Contains("EDITREPLAY_PRESSAGAINFORFULL_INPUT".T(), Screen());
        BralarixPlayer.Current.StopPlayback();
    }

    static string Screen()
    {
        return SHGUI.current.GetComponent<Text>().text;
    }

    static int Count(string text, char c)
    {
        return text.Split(c).Length - 1;
    }

    // J22: video.exe (SHGUI.ShowVideo) plays its movie (blank frames, drawn as the dim glyph) over the menu with its
    // sound; Enter closes it.
    [Fact]
    public void VideoPlaysOverTheMenuUntilEnter()
    {
        Load("SHMenu");
        Run(1f);
        SHGUI.current.ShowVideo("video");
        Run(0.5f);
        Assert.True(Count(Screen(), '░') > 1000);
        Assert.True(GameObject.Find("MovieCameraASCII").GetComponent<Camera>().enabled);
        Assert.True(SHGUI.current.GetComponent<AudioSource>().isPlaying);

        Input.PressKey(KeyCode.Return);
        Run(1f);
        Assert.True(Count(Screen(), '░') < 100);
        Assert.Null(SHGUI.current.GetComponent<AudioSource>());
    }

    // J32: idle in the menu long enough and the attract scene loads, its movie playing; a key starts the story.
    [Fact]
    public void IdleMenuTurnsToAttractModeAndAKeyStartsTheStory()
    {
        Load("SHMenu");
        Run(1f);
        Assert.Equal("SHMenu", SceneManager.GetActiveScene().name);
        EngineLoop.Step(100000f);
        Run(0.5f);
        Assert.Equal("AttractPC", SceneManager.GetActiveScene().name);
        MovieTexture movie = (MovieTexture)Object.FindObjectOfType<AttractSceneMovieTextureVideo>().GetComponent<MeshRenderer>().material.mainTexture;
        Assert.True(movie.isPlaying && movie.loop);

        Input.PressKey(KeyCode.F);
        for (int frame = 0; frame < 600 && SceneManager.GetActiveScene().name == "AttractPC"; frame++)
            Run(Frame);
        Assert.False(movie.isPlaying);
        Assert.Equal(LevelSetup.GetLevelInfoByID(1).SceneFileName, SceneManager.GetActiveScene().name);
    }

    // The legacy menu as SEG_WELCOMEBACK ends in it, for a returning player whose furthest level is WELCOMEBACK (as
    // LevelSetup.SaveIfHighest stores it: the level's unique name); the first scenes loaded are built, later ones
    // only noted.
    static System.Collections.Generic.List<string> LegacyMenu(int built)
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        // As in a fresh process, no scene has loaded the sounds yet: the menu's own AudioManager does.
        AudioManager.AudioClips.Clear();
        AudioManager.AreAudioClipsPrecached = false;
        SaveManager.Instance.SetValue("highestfinishedLevel", LocalizationAccessHelperExtensions.T("WELCOMEBACK"));
        SaveManager.Instance.SetValue(SaveManager.WasPlayedBefore, true);
        SaveManager.Instance.Save();
        LevelSetup.CurrentLevelInfo = LevelSetup.GetLevelInfoBySceneFileName("SEG_WELCOMEBACK");
        System.Collections.Generic.List<string> loaded = new System.Collections.Generic.List<string>();
        SceneManager.SceneBuilder = name =>
        {
            loaded.Add(name);
            if (loaded.Count <= built)
                Scenes.Build(name);
        };
        SceneManager.LoadScene("MenuNC");
        Run(Frame);
        // A returning player skips the boot text: the prompter's script opens the menu once the save is read.
        for (int frame = 0; frame < 300 && !MainMenu.Instance.NavigationActive; frame++)
        {
            System.Threading.Thread.Sleep(5);
            Run(Frame);
        }
        return loaded;
    }

    // J31: the legacy menu lists the story's levels, unlocked up to the highest finished one (an intermission opens the
    // level after it, matched by unique name, as ENDING shares its scene with HACKERDOG1); once the intro lets the
    // player in, Enter on the intro screen loads the furthest unlocked level, after the fade.
    [Fact]
    public void LegacyMenuUnlocksFinishedLevelsAndEnterLoadsTheFurthest()
    {
        System.Collections.Generic.List<string> loaded = LegacyMenu(1);
        MainMenu main = MainMenu.Instance;
        // Every level through ENDING, the last button, is open.
        LevelsScreen levels = Object.FindObjectOfType<LevelsScreen>();
        Assert.True(levels.ButtonsList.TrueForAll(b => b.interactable));
        Assert.Equal("ENDING", levels.ActiveButton.name);
        Assert.Same(levels.ButtonsList[levels.ButtonsList.Count - 1], levels.ActiveButton);

        Assert.True(main.NavigationActive);
        Input.PressKey(KeyCode.Return);
        Run(0.15f);
        Assert.Equal(new[] { "MenuNC" }, loaded);
        Run(0.15f);
        Assert.Equal(new[] { "MenuNC", "LevelTest#77 HackerRoom" }, loaded);
        Assert.Equal("ENDING", LevelSetup.CurrentLevelInfo.UniqueSHName);
        Assert.False(main.NavigationActive);
    }

    // J31: a level button loads its own level, also where one scene holds several (the HackerRoom's variants).
    [Fact]
    public void LegacyMenuLevelButtonLoadsItsOwnVariantOfAScene()
    {
        System.Collections.Generic.List<string> loaded = LegacyMenu(1);
        LevelsScreen levels = Object.FindObjectOfType<LevelsScreen>();
        levels.ButtonsList.Find(b => b.name == "ENDING").GetComponent<LevelButtonHandler>().OnLevelButtonClicked(true);
        Run(0.3f);
        Assert.Equal(new[] { "MenuNC", "LevelTest#77 HackerRoom" }, loaded);
        Assert.Equal("ENDING", LevelSetup.CurrentLevelInfo.UniqueSHName);
    }

    // J31: Escape on the intro screen reloads the menu, which skips the intro and opens the level list at the last
    // played level (the save holds its LevelInfo); Enter submits that level's button, whose click launches the level.
    [Fact]
    public void LegacyMenuEscapeReopensAtTheLastPlayedLevelWhichEnterLaunches()
    {
        SaveManager.Instance.SetValue("lastPlayedLevel", new LevelInfo { SceneFileName = "BeltatixDarkAlley_P", UniqueSHName = LocalizationAccessHelperExtensions.T("DARKALLEY") });
        System.Collections.Generic.List<string> loaded = LegacyMenu(2);
        Input.PressKey(KeyCode.Escape);
        Run(0.5f);
        SaveManager.Instance.SaveData.Remove("lastPlayedLevel");
        Assert.Equal(new[] { "MenuNC", "MenuNC" }, loaded);
        Assert.IsType<LevelsScreen>(MainMenu.Instance.ActiveScreen);
        Assert.Equal("BeltatixDarkAlley_P", MainMenu.Instance.ActiveScreen.ActiveButton.GetComponent<LevelButtonHandler>().levelFilename);

        Input.PressKey(KeyCode.Return);
        Run(0.5f);
        Assert.Equal(new[] { "MenuNC", "MenuNC", "BeltatixDarkAlley_P" }, loaded);
    }

    // J33: Hotcraft lays a random block world on its grid and puts the player above it; the editor gun, aimed at
    // nothing, adds a cube in its own grid cell.
    [Fact]
    public void HotcraftBuildsABlockWorldAndTheEditorGunAddsACube()
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        GameObject player = new GameObject("_Player");
        Hotcraft craft = new GameObject("Hotcraft").AddComponent<Hotcraft>();
        Run(Frame);
        // A floor under every cell of the 7x7 map, and the stacks above it.
        Assert.True(craft.cubes.FindAll(c => c.y == 0).Count == 49 && craft.cubes.Count > 49);
        Assert.Equal(8f, player.transform.position.y);

        EditorGun gun = new GameObject("EditorGun").AddComponent<EditorGun>();
        gun.transform.position = new Vector3(2.1f, 3.9f, -1.2f);
        int count = craft.cubes.Count;
        gun.Attack(new Ray(Vector3.zero, Vector3.forward), new LayerMask());
        Assert.Equal(count + 1, craft.cubes.Count);
        Assert.Equal(new Vector3(2f, 4f, -1f), craft.GetCube(4, 8, -2).cube.transform.position);
    }

    // The switcher turns the room's monitors to one feed, then another, then back: the screens show the first again.
    [Fact]
    public void MonitorsSwitchedBackShowTheFirstFeedAgain()
    {
        FreshScene();
        GameObject monitors = new GameObject("Monitors");
        MonitorScreenDistributorSwitcher switcher = monitors.AddComponent<MonitorScreenDistributorSwitcher>();
        foreach (string feed in new[] { "CameraFeed", "GuruMeditation" })
        {
            MonitorScreenDistributor distributor = monitors.AddComponent<MonitorScreenDistributor>();
            distributor.distributorName = feed;
            distributor.textureOnScreen = new Texture2D(1, 1) { name = feed };
        }
        MeshRenderer screen = Add<MeshRenderer>(monitors, "Screen");
        screen.material = new Material((Shader)null);
        screen.gameObject.AddComponent<MonitorScreenController>();
        foreach (string feed in new[] { "CameraFeed", "GuruMeditation", "CameraFeed" })
        {
            switcher.SwitchDistributor(feed);
            Run(0.1f);
        }
        Assert.Equal("CameraFeed", screen.material.GetTexture(Shader.PropertyToID("_MainTex")).name);
    }

    // A sign that faces the player, in a scene with no player, keeps the heading it was placed with.
    [Fact]
    public void AFacePlayerSignWithNoPlayerKeepsItsHeading()
    {
        FreshScene();
        FacePlayer sign = new GameObject("Sign").AddComponent<FacePlayer>();
        sign.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
        Run(0.1f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 30f, 0f), sign.transform.rotation) < 0.1f);
    }

    static System.Collections.Generic.List<Vector3> Places(Transform parent)
    {
        System.Collections.Generic.List<Vector3> places = new System.Collections.Generic.List<Vector3>();
        for (int i = 0; i < parent.childCount; i++)
            places.Add(parent.GetChild(i).position);
        return places;
    }

    // J33: the cyberspace tool fills its grid (seeded, so the same seed builds the same cubes) leaving the player's
    // column empty; the corridor tool lays one chunk per symbol of its sequence along z.
    [Fact]
    public void CyberspaceToolsBuildTheirGridAndCorridor()
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        piCyberSpaceTool space = new GameObject("Space").AddComponent<piCyberSpaceTool>();
        space.gridLayerWidth = space.gridLayerHeight = 2;
        // Every cell is kept: 5 x 5 columns of three layers, less the two above the player's cell.
        space.cubeChance = 2f;
        space.Generate();
        Assert.Equal(5 * 5 * 3 - 2, space.transform.childCount);
        Assert.Equal(3 * 3 * 3 - 2, space.GetComponentsInChildren<piCyberSpaceDestructibleBlock>().Length);
        // Far cells are dropped more often, the same ones again for the same seed.
        space.cubeChance = 1f;
        space.Generate();
        System.Collections.Generic.List<Vector3> first = Places(space.transform);
        space.Generate();
        Assert.InRange(first.Count, 1, 72);
        Assert.Equal(first, Places(space.transform));

        piCyberCorridorTool corridor = new GameObject("Corridor").AddComponent<piCyberCorridorTool>();
        GameObject chunk = new GameObject("Chunk");
        corridor.DefinedSegments = new System.Collections.Generic.List<piCyberCorridorSegment> { new piCyberCorridorSegment { symbol = "a", prefab = chunk } };
        corridor.scale = Vector3.one;
        corridor.CorridorSequence = "aa";
        corridor.repeatCount = 2;
        corridor.GenerateCorridorFromSequence();
        Assert.Equal(4, corridor.transform.childCount);
        Assert.Equal(3f, corridor.transform.GetChild(3).position.z);
    }
}
