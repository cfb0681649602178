/// <summary>
/// Central audio singleton for the game. It loads a fixed table of clips and prefabs from Resources
/// into static dictionaries, binds named groups of the "Sounds/SHMixer" mixer, and plays sounds by
/// creating throwaway GameObjects that carry an AudioSource. Awake stores the instance and calls
/// Init, which creates the tracking lists and looks up the mixer groups, so Init must run before
/// any Play method. Every Update eases soundScale toward the game's aggregate timescale, drives
/// pitch and reverb from it, and ramps three decibel faders according to the public fade flags.
/// One-shot sources are registered through ShouldPlay, and Update destroys them once they stop
/// playing, while looped sources stay in Loops until they are stopped.
/// </summary>
public class AudioManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Once this many sources are tracked in AudioSourcePlaying, ShouldPlay starts fading out an
    /// existing source for each new one.
    /// </summary>
    private const int AudioSourceCap = 120;
    private const int AudioPriorityTreshold = 50;
    public bool mixSubmasterFadeOut;
    public bool mixBGFaderFadeOut;
    public bool mixIntefaceBGFadeOut;
    /// <summary>
    /// Both values are derived each frame from ambienceFader in UpdateMixers: -80 dB gives a 1000
    /// Hz cutoff and 0.85 distortion, and 0 dB gives 22000 Hz and 0.
    /// </summary>
    private float envAudioDistortion;
    private float envAudioLowPassFilter = 22000f;
    /// <summary>
    /// Decibel fader values kept in the range -80..0. The ambience and background faders start at
    /// -80, so they fade in from silence on the first frames, while the interface background fader
    /// starts at full level.
    /// </summary>
    private float ambienceFader = -80f;
    private float interfaceBGFader;
    private float bgFader = -80f;
    private static AudioManager instance;
    /// <summary>
    /// One-shot sources registered by ShouldPlay. Update destroys the GameObject of any that has
    /// stopped playing and prunes entries that are already destroyed.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.AudioSource> AudioSourcePlaying;
    /// <summary>
    /// Scratch list that Update refills every frame, so destroyed entries can be removed from
    /// AudioSourcePlaying after the index loop has finished.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.AudioSource> AudioSourceDisposed;
    private UnityEngine.AudioListener Listener;
    /// <summary>
    /// Static list of the exposed "&lt;group&gt;Fader" parameters with their mixer defaults, built
    /// only once per process inside Init.
    /// </summary>
    public static System.Collections.Generic.List<AudioManager.AudioMixerVolume> AudioMixerSettings;
    /// <summary>
    /// GameObjects whose AudioSource pitch Update rescales every frame, unless they are tagged
    /// IgnoreTimeScale. Null (destroyed) entries are removed at the start of each Update.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> Audios = new System.Collections.Generic.List<UnityEngine.GameObject>();
    /// <summary>
    /// Sources started by PlayLoopedClip and PlayLoopedTerminalClip. They are never registered with
    /// ShouldPlay, so only StopLoopedClip or StopAllLoopedClips remove them.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.AudioSource> Loops = new System.Collections.Generic.List<UnityEngine.AudioSource>();
    public float soundScale = 1f;
    public UnityEngine.AudioReverbFilter reverbFilter;
    /// <summary>
    /// Per-object timestamps used by verifyMinimumDelay, measured in realtimeSinceStartup seconds.
    /// Entries are added and never removed.
    /// </summary>
    public System.Collections.Generic.Dictionary<UnityEngine.Object, float> lastPlayTime = new System.Collections.Generic.Dictionary<UnityEngine.Object, float>();
    public float minimumDelay = 0.05f;
    public UnityEngine.Audio.AudioMixer mixer;
    public UnityEngine.Audio.AudioMixerGroup mixerMaster;
    public UnityEngine.Audio.AudioMixerGroup mixerSubmaster;
    public UnityEngine.Audio.AudioMixerGroup mixerScaler;
    public UnityEngine.Audio.AudioMixerGroup mixerGunshots;
    public UnityEngine.Audio.AudioMixerGroup mixerSfxEnvironment;
    public UnityEngine.Audio.AudioMixerGroup mixerSfxUnscaledEnvironment;
    public UnityEngine.Audio.AudioMixerGroup mixerAmbience;
    public UnityEngine.Audio.AudioMixerGroup mixerMusic;
    public UnityEngine.Audio.AudioMixerGroup mixerInterfaceSFX;
    public UnityEngine.Audio.AudioMixerGroup mixerInterfaceAmbience;
    public UnityEngine.Audio.AudioMixerGroup mixerInterfaceVoice;
    public UnityEngine.Audio.AudioMixerGroup mixerInterfaceLoading;
    public UnityEngine.Audio.AudioMixerGroup mixerEnvironmentFader;
    public UnityEngine.Audio.AudioMixerGroup mixerBGGroupFader;
    public UnityEngine.Audio.AudioMixerGroup mixerInterfaceFader;
    /// <summary>
    /// Any value above -0.5 replaces the timescale-driven soundScale outright. The default of -1
    /// leaves the automatic easing on.
    /// </summary>
    public float CustomAudioTimescale = -1f;
    /// <summary>
    /// Seconds for a fader to move 60 dB. With 0.5 the rate is 120 dB per second, so the whole
    /// -80..0 range takes about 0.67 s.
    /// </summary>
    public float fadeOutTime = 0.5f;
    public float fadeInTime = 0.5f;
    /// <summary>
    /// Shared timestamp for PlayCursorSound throttling. It is separate from the per-clip
    /// lastPlayTime dictionary.
    /// </summary>
    private float lastPlaytime;
    /// <summary>
    /// Static so that the mixer settings and initial volumes are applied only once, even when a
    /// later instance's Awake calls Init again.
    /// </summary>
    public static bool inited = false;
    /// <summary>
    /// Static guard for PrecacheAudioClips. ReloadMissingAudioClips resets it to force a full
    /// reload.
    /// </summary>
    public static bool AreAudioClipsPrecached = false;
    public static bool DebugAudioManager = false;
    /// <summary>
    /// Keys are lookup names used by callers. Several keys point at the same resource path, and
    /// some keys differ from the path they load.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, UnityEngine.AudioClip> AudioClips = new System.Collections.Generic.Dictionary<string, UnityEngine.AudioClip>();
    /// <summary>
    /// Prefabs whose AudioSource clip is preloaded. PlaySound instantiates them.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, UnityEngine.GameObject> AudioClipsGameObjects = new System.Collections.Generic.Dictionary<string, UnityEngine.GameObject>();
    public static float LoadingSoundVolume = 0.4f;
    public static AudioManager Instance {
        get {
            return instance;
        }
    }
    /// <summary>
    /// The most recently awoken instance becomes the static Instance.
    /// </summary>
    private void Awake() {
        instance = this;
        Init();
    }
    private static UnityEngine.AudioClip LoadClip(string path) {
        return UnityEngine.Resources.Load(path) as UnityEngine.AudioClip;
    }
    private static UnityEngine.GameObject LoadPrefab(string path) {
        return UnityEngine.Resources.Load(path) as UnityEngine.GameObject;
    }
    /// <summary>
    /// Fills both static dictionaries with Resources.Load results, then calls LoadAudioData on
    /// every non-null clip so that first playback does not wait on decoding. A load that fails
    /// stores null under its key rather than throwing. The static flag makes later calls return at
    /// once until ReloadMissingAudioClips clears it.
    /// </summary>
    public void PrecacheAudioClips() {
        if (AreAudioClipsPrecached) {
            return;
        }
        // Assignment through the indexer, so running this again overwrites existing keys instead
        // of throwing on duplicates.
        AudioClips["Sounds/Source/super2"] = LoadClip("Sounds/Source/super2");
        AudioClips["Sounds/Source/hot2"] = LoadClip("Sounds/Source/hot2");
        AudioClips["Sounds/shatterable_shatter"] = LoadClip("Sounds/Source/shatterable_shatter");
        AudioClips["Sounds/Source/glass_break"] = LoadClip("Sounds/Source/glass_break");
        AudioClips["Sounds/Source/R_Bullet_evil_2"] = LoadClip("Sounds/Source/R_Bullet_evil_2");
        AudioClips["Sounds/Source/hot"] = LoadClip("Sounds/Source/hot");
        AudioClips["Sounds/Source/particle1"] = LoadClip("Sounds/Sounds/particle1");
        AudioClips["Sounds/Source/player_death"] = LoadClip("Sounds/Source/player_death");
        AudioClips["Sounds/Source/R_Teleport_1"] = LoadClip("Sounds/Source/R_Teleport_1");
        AudioClips["Sounds/bullet_hit_wall"] = LoadClip("Sounds/Source/bullet_hit_wall");
        AudioClips["Sounds/Source/bullet_hit_wall"] = LoadClip("Sounds/Source/bullet_hit_wall");
        AudioClips["Sounds/Source/R_katana_whoosh"] = LoadClip("Sounds/Source/R_katana_whoosh");
        AudioClips["Sounds/Source/katana_hit"] = LoadClip("Sounds/Source/katana_hit");
        AudioClips["Sounds/Source/R_Migawka"] = LoadClip("Sounds/Source/R_Migawka");
        AudioClips["Sounds/Source/R_Migawka_L"] = LoadClip("Sounds/Source/R_Migawka_L");
        AudioClips["Sounds/Source/R_Glitch_0"] = LoadClip("Sounds/Source/R_Glitch_0");
        AudioClips["DISCONNECTING_1"] = LoadClip("Sounds/Source/R_Disconnecting_1");
        AudioClips["DISCONNECTING_2"] = LoadClip("Sounds/Source/R_Disconnecting_2");
        AudioClips["DISCONNECTING_SHORT"] = LoadClip("Sounds/Source/R_Disconnecting_short");
        AudioClips["DISCONNECTING_4"] = LoadClip("Sounds/Source/R_Disconnecting_4");
        AudioClips["DISCONNECTING_HACKER"] = LoadClip("Sounds/Source/R_Disconnecting_5");
        AudioClips["Sounds/Source/neckcrack2"] = LoadClip("Sounds/Source/neckcrack2");
        AudioClips["GOING_IN_TUNNEL"] = LoadClip("Sounds/Source/R_Tunnel_4S");
        AudioClips["GOING_IN_TUNNEL_LONG"] = LoadClip("Sounds/Source/R_Tunnel_4");
        AudioClips["GOING_OUT_TUNNEL"] = LoadClip("Sounds/Source/R_Tunnel_5");
        AudioClips["GOING_OUT_TUNNEL_LONG"] = LoadClip("Sounds/Source/R_Tunnel_6");
        AudioClips["Sounds/Source/R_Camera_Weird"] = LoadClip("Sounds/Source/R_Camera_Weird");
        AudioClips["Sounds/Source/ReplayStart"] = LoadClip("Sounds/Source/ReplayStart");
        AudioClips["NextLevelClick"] = LoadClip("Sounds/Source/NextLevelClick");
        AudioClips["DisconnectLooping"] = LoadClip("Sounds/Source/DisconnectLooping");
        AudioClips["EndReplay"] = LoadClip("Sounds/Source/EndReplay");
        AudioClips["Morph"] = LoadClip("Sounds/Source/Morph");
        AudioClips["MorphStart"] = LoadClip("Sounds/Source/MorphStart");
        AudioClips["MorphEnd"] = LoadClip("Sounds/Source/MorphEnd");
        AudioClips["TunnelsEnd"] = LoadClip("Sounds/Source/MorphStart");
        AudioClips["TunnelsOutStart"] = LoadClip("Sounds/Source/TunnelsOutStart");
        AudioClips["MenuSlowIn"] = LoadClip("Sounds/Source/MenuSlowIn");
        AudioClips["ShowHackerScreenshots"] = LoadClip("Sounds/Source/ShowHackerScreenshots");
        AudioClips["ShowHackerScreenshotsEnd"] = LoadClip("Sounds/Source/UltraKillFlightEnd");
        AudioClips["ShowNextScreenshotManual"] = LoadClip("Sounds/Source/R_Teleport_1");
        AudioClips["WishToGoBackPunch"] = LoadClip("Sounds/Source/WishToGoBackPunch");
        AudioClips["WishToGoBackPunchFinal"] = LoadClip("Sounds/Source/WishToGoBackPunchFinal");
        AudioClips["CyberAutoWalkEnd"] = LoadClip("Sounds/Source/CyberAutoWalkEnd");
        AudioClips["CyberTunnelsIn"] = LoadClip("Sounds/Source/CyberTunnelsIn");
        AudioClips["CyberPrompter"] = LoadClip("Sounds/Source/R_Terminal_redping");
        AudioClips["CyberCageClose"] = LoadClip("Sounds/Source/CyberCageClose");
        AudioClips["CyberShaping"] = LoadClip("Sounds/Source/CyberShaping");
        AudioClips["CyberShapingEnd"] = LoadClip("Sounds/Source/CyberShapingEnd");
        AudioClips["CyberClickToSuperHotWrong"] = LoadClip("Sounds/Source/R_Glitch_0");
        AudioClips["CyberClickToSuperHotBackground"] = LoadClip("Sounds/Source/R_Roar");
        AudioClips["ApproachingBackground"] = LoadClip("Sounds/Source/R_Roar");
        AudioClips["ApproachingPunch"] = LoadClip("Sounds/Source/R_ParticleDisappear_3");
        AudioClips["HOTSWITCH_ACTIVE"] = LoadClip("Sounds/Source/Hotswitch_Active");
        AudioClips["HOTSWITCH_READY"] = LoadClip("Sounds/Source/Hotswitch_Ready");
        AudioClips["HOTSWITCH_USED_START"] = LoadClip("Sounds/Source/Hotswitch_Used_Start");
        AudioClips["HOTSWITCH_USED_END"] = LoadClip("Sounds/Source/Hotswitch_Used_End");
        AudioClips["HOTSWITCH_ACTIVE_PYRAMID"] = LoadClip("Sounds/Source/Hotswitch_Active_Pyramid");
        AudioClips["HOTSWITCH_USED_START_PYRAMID"] = LoadClip("Sounds/Source/Hotswitch_Used_Start_Pyramid");
        AudioClips["PyramidTunnelsInStart"] = LoadClip("Sounds/Source/R_Tunnel_4");
        AudioClips["PyramidTunnelsOutStart"] = LoadClip("Sounds/Source/R_Tunnel_5");
        AudioClips["BrainCopyProgress"] = LoadClip("Sounds/Source/BrainCopyProgress");
        AudioClips["BrainCopyAccessDenied"] = LoadClip("Sounds/Source/BrainCopyProgressInterrupted");
        AudioClips["BrainCopyShowBrain"] = LoadClip("Sounds/Source/BrainCopyShowBrain");
        AudioClips["BrainCopySuccess"] = LoadClip("Sounds/Source/BrainCopySuccess");
        AudioClips["BrainCopyUltraLoading"] = LoadClip("Sounds/Source/BrainCopyUltraLoading");
        AudioClips["UltraKillFlightStart"] = LoadClip("Sounds/Source/UltraKillFlightStart");
        AudioClips["UltraKill"] = LoadClip("Sounds/Source/UltraKill");
        AudioClips["UltraKillFlightReturn"] = LoadClip("Sounds/Source/UltraKillFlightReturn");
        AudioClips["UltraKillFlightEnd"] = LoadClip("Sounds/Source/UltraKillFlightEnd");
        AudioClips["UltraKillEnd"] = LoadClip("Sounds/Source/UltraKillEnd");
        AudioClips["CyberCageOpenDoor"] = LoadClip("Sounds/Source/CyberCageOpenDoor");
        AudioClips["CyberCagePlayerAppear"] = LoadClip("Sounds/Source/CyberCagePlayerAppear");
        AudioClips["CyberCageBackgroundLoop"] = LoadClip("Sounds/Source/R_Wind_low_ominous_loop");
        AudioClips["Sounds/Source/R_Terminal_LoadingC"] = LoadClip("Sounds/Source/R_Terminal_LoadingC");
        AudioClips["INTERscramble_FINISHED"] = LoadClip("Sounds/Source/R_Terminal_LoadingE");
        AudioClips["Sounds/Source/R_terminal_loop"] = LoadClip("Sounds/Source/R_terminal_loop");
        AudioClips["Sounds/Source/R_Terminal_IncomingMessage"] = LoadClip("Sounds/Source/R_Terminal_IncomingMessage");
        AudioClips["Sounds/Source/R_Terminal_ping"] = LoadClip("Sounds/Source/R_Terminal_ping");
        AudioClips["Sounds/Source/R_Terminal_pong"] = LoadClip("Sounds/Source/R_Terminal_pong");
        AudioClips["Sounds/Source/R_Terminal_redping"] = LoadClip("Sounds/Source/R_Terminal_redping");
        AudioClips["Sounds/Source/R_Terminal_redpong"] = LoadClip("Sounds/Source/dummy-sound");
        AudioClips["Sounds/Source/R_Terminal_messageswap"] = LoadClip("Sounds/Source/R_Terminal_messageswap");
        AudioClips["Sounds/Source/terminal_cursor"] = LoadClip("Sounds/Source/terminal_cursor");
        AudioClips["TERMINAL_ENTER"] = LoadClip("Sounds/Source/R_terminal_cursor_Enter");
        AudioClips["TERMINAL_SPACE"] = LoadClip("Sounds/Source/R_terminal_cursor_Space");
        AudioClips["TERMINAL_KEY_V1"] = LoadClip("Sounds/Source/R_terminal_cursor_1");
        AudioClips["TERMINAL_KEY_V2"] = LoadClip("Sounds/Source/R_terminal_cursor_2");
        AudioClips["TERMINAL_KEY_V3"] = LoadClip("Sounds/Source/R_terminal_cursor_3");
        AudioClips["Sounds/Source/R_terminal_newline_1"] = LoadClip("Sounds/Source/R_terminal_newline_1");
        AudioClips["Sounds/Source/R_terminal_newline_2"] = LoadClip("Sounds/Source/R_terminal_newline_2");
        AudioClips["Sounds/Source/R_terminal_newline_3"] = LoadClip("Sounds/Source/R_terminal_newline_3");
        AudioClips["Sounds/Source/R_Terminal_redtick"] = LoadClip("Sounds/Source/R_Terminal_redtick");
        AudioClips["TerminalDownloaded"] = LoadClip("Sounds/Source/R_Terminal_downloaded");
        AudioClips["Sounds/Source/R_Terminal_downloading"] = LoadClip("Sounds/Source/R_Terminal_downloading");
        AudioClips["Sounds/Source/R_Terminal_Error"] = LoadClip("Sounds/Source/R_Terminal_Error");
        AudioClips["Sounds/Source/R_Terminal_FinalScramble"] = LoadClip("Sounds/Source/R_Terminal_FinalScramble");
        AudioClips["Sounds/Source/R_terminal_startup"] = LoadClip("Sounds/Source/R_terminal_startup");
        AudioClips["SUPERGOT.EXE"] = LoadClip("Sounds/Source/R_Terminal_downloaded");
        AudioClips["R_Shaping"] = LoadClip("Sounds/Source/R_Shaping");
        // Prefab entries go to the GameObject dictionary. Their AudioSource's clip is what gets
        // preloaded below.
        AudioClipsGameObjects["JANETIRALLEY_BRAKE"] = LoadPrefab("Sounds/tir_braking");
        AudioClips["Sounds/Source/explosion"] = LoadClip("Sounds/Source/explosion");
        AudioClips["CyberDevil"] = LoadClip("Sounds/Source/CyberDevil");
        AudioClips["HackerEndingCyberDevil"] = LoadClip("Sounds/Source/HackerEndingCyberDevil");
        AudioClips["Sounds/Source/R_Weird_Digital_Noise"] = LoadClip("Sounds/Source/R_Weird_Digital_Noise");
        AudioClips["ESTABLISHING_LOCATION"] = LoadClip("Sounds/Source/terminal_cursor_error");
        AudioClips["WishToGoBackPunchFirst"] = LoadClip("Sounds/Source/WishToGoBackPunchFirst");
        AudioClips["BrainCopyProgressGrain"] = LoadClip("Sounds/Source/BrainCopyProgressGrain");
        AudioClips["BrainCopyShift"] = LoadClip("Sounds/Source/BrainCopyShift");
        AudioClips["BrainCopyAccessDeniedLast"] = LoadClip("Sounds/Source/BrainCopyProgressInterruptedLast");
        AudioClips["SpeakLabFilling"] = LoadClip("Sounds/Source/SpeakLabFilling");
        AudioClips["ApproachingRedTick"] = LoadClip("Sounds/Source/terminal_cursor");
        AudioClips["ApproachingBrainScan"] = LoadClip("Sounds/Source/terminal_cursor");
        AudioClips["HackerDigitalBrainDisappear"] = LoadClip("Sounds/Source/HackerDigitalBrainDisappear");
        AudioClips["MUSIC_0"] = LoadClip("Music/dummy-music");
        AudioClips["MUSIC_1"] = LoadClip("Music/R_Mus_1");
        AudioClips["MUSIC_2"] = LoadClip("Music/R_Mus_2");
        AudioClips["MUSIC_3"] = LoadClip("Music/R_Mus_3");
        AudioClips["MUSIC_4"] = LoadClip("Music/R_Mus_4");
        AudioClips["MUSIC_5"] = LoadClip("Music/R_Mus_5");
        AudioClips["MUSIC_6"] = LoadClip("Music/R_Mus_6");
        AudioClips["MUSIC_7"] = LoadClip("Music/R_Mus_7");
        AudioClips["MUSIC_8"] = LoadClip("Music/halloween_music");
        AudioClipsGameObjects["Sounds/crystal_crush"] = LoadPrefab("Sounds/crystal_crush");
        AudioClipsGameObjects["Sounds/glass_bziu"] = LoadPrefab("Sounds/glass_bziu");
        AudioClipsGameObjects["Sounds/glass_piece"] = LoadPrefab("Sounds/glass_piece");
        AudioClipsGameObjects["Sounds/particle_disappear"] = LoadPrefab("Sounds/particle_disappear");
        AudioClipsGameObjects["Sounds/enemy_breaks_like_glass"] = LoadPrefab("Sounds/enemy_breaks_like_glass");
        AudioClipsGameObjects["Sounds/enemy_glass_hit_stun"] = LoadPrefab("Sounds/enemy_glass_hit_stun");
        AudioClipsGameObjects["Sounds/bullet_hit_wall"] = LoadPrefab("Sounds/bullet_hit_wall");
        AudioClipsGameObjects["Sounds/swordsliceAudio"] = LoadPrefab("Sounds/swordsliceAudio");
        AudioClipsGameObjects["Sounds/shatterable_shatter"] = LoadPrefab("Sounds/shatterable_shatter");
        AudioClipsGameObjects["Sounds/gun_bounce_off_wall"] = LoadPrefab("Sounds/gun_bounce_off_wall");
        AudioClipsGameObjects["Sounds/katana_wall_hit"] = LoadPrefab("Sounds/katana_wall_hit");
        AudioClipsGameObjects["Sounds/katana_bounce_1"] = LoadPrefab("Sounds/katana_bounce_1");
        AudioClipsGameObjects["Sounds/katana_bounce_2"] = LoadPrefab("Sounds/katana_bounce_2");
        AudioClipsGameObjects["Sounds/katana_bounce_3"] = LoadPrefab("Sounds/katana_bounce_3");
        AudioClipsGameObjects["Sounds/katana_bounce_last"] = LoadPrefab("Sounds/katana_bounce_last");
        AudioClips["SHATERABLE_COLLISION_SOUND"] = LoadClip("Sounds/Source/dummy-sound");
        AudioClips["HackerEndingLoop"] = LoadClip("Sounds/Source/R_Hacker_pulse");
        AudioClips["HackerBrainDisappear"] = LoadClip("Sounds/Source/HackerBrainDisappear");
        AudioClips["HackerAfterKillApp"] = LoadClip("Sounds/Source/HackerAfterKillApp");
        AudioClips["HackerMonitorSwitchOff"] = LoadClip("Sounds/Source/HackerMonitorSwitchOff");
        AudioClips["LandingPunch"] = LoadClip("Sounds/Source/LandingPunch");
        AudioClips["JumpingPunch"] = LoadClip("Sounds/Source/JumpingPunch");
        AudioClips["ReplayAmbientForward"] = LoadClip("Sounds/Source/ReplayAmbientForward");
        AudioClips["ReplayAmbientRewind"] = LoadClip("Sounds/Source/ReplayAmbientRewind");
        AudioClips["piOSLaunch"] = LoadClip("Sounds/Source/piOSLaunch");
        AudioClips["piOSShowLogo"] = LoadClip("Sounds/Source/piOSShowLogo");
        AudioClips["piOSLaunchBroken"] = LoadClip("Sounds/Source/piOSLaunchBroken");
        AudioClips["piOSShowLogoBroken"] = LoadClip("Sounds/Source/piOSShowLogoBroken");
        AudioClips["piOSShowCommanderView"] = LoadClip("Sounds/Source/piOSLaunch");
        AudioClips["MenuDownloadStart"] = LoadClip("Sounds/Source/MenuDownloadStart");
        AudioClips["MenuDownloadStop"] = LoadClip("Sounds/Source/MenuDownloadStop");
        AudioClips["MenuNewMessagePopup"] = LoadClip("Sounds/Source/MenuNewMessagePopup");
        AudioClips["ChatOverrideRed"] = LoadClip("Sounds/Source/ChatOverrideRed");
        AudioClips["SpoilersStart"] = LoadClip("Sounds/Source/SpoilersStart");
        AudioClips["SpoilersEnd"] = LoadClip("Sounds/Source/SpoilersEnd");
        AudioClips["MindBzzz"] = LoadClip("Sounds/Source/MindBzzz");
        AudioClips["MindChck"] = LoadClip("Sounds/Source/MindChck");
        AudioClips["MindOutflow"] = LoadClip("Sounds/Source/MindOutflow");
        AudioClips["MindTurningRed"] = LoadClip("Sounds/Source/MindTurningRed");
        AudioClips["MindTurningRedEnd"] = LoadClip("Sounds/Source/MindTurningRedEnd");
        AudioClips["RedEnding"] = LoadClip("Sounds/Source/explosion");
        AudioClips["NewEndlessUnlocked"] = LoadClip("Sounds/Source/explosion");
        AudioClips["NewModifierUnlocked"] = LoadClip("Sounds/Source/explosion");
        AudioClips["SecretActivated"] = LoadClip("Sounds/Source/SecretActivated");
        AudioClips["YouFoundASecret"] = LoadClip("Sounds/Source/dummy-sound");
        AudioClips["TDOST"] = LoadClip("Sounds/Source/TDOST");
        AudioClips["TDDeadOST"] = LoadClip("Sounds/Source/TDDeadOST");
        AudioClips["TDChooChoo"] = LoadClip("Sounds/Source/TDChooChoo");
        AudioClips["TDChopLeft"] = LoadClip("Sounds/Source/TDChopLeft");
        AudioClips["TDChopRight"] = LoadClip("Sounds/Source/TDChopRight");
        AudioClips["TDDeath"] = LoadClip("Sounds/Source/TDDeath");
        AudioClips["TDTree"] = LoadClip("Sounds/Source/TDTree");
        AudioClips["TDDude"] = LoadClip("Sounds/Source/TDDude");
        AudioClips["TDDead"] = LoadClip("Sounds/Source/TDTreeTree");
        AudioClips["TDRestart"] = LoadClip("Sounds/Source/TDRestart");
        AudioClips["TDShowDude"] = LoadClip("Sounds/Source/TDShowDude");
        AudioClips["TDTreeTree"] = LoadClip("Sounds/Source/TDTreeTree");
        AudioClips["TDDudeJump"] = LoadClip("Sounds/Source/TDDudeJump");
        AudioClips["JumpingLoop"] = LoadClip("Sounds/Source/bullet bziu");
        foreach (System.Collections.Generic.KeyValuePair<string, UnityEngine.AudioClip> entry in AudioClips) {
            if (entry.Value != null) {
                entry.Value.LoadAudioData();
            }
        }
        // Prefab entries are dereferenced without a null check, so every listed prefab path must
        // resolve. A prefab whose AudioSource has no clip would also fail at LoadAudioData.
        foreach (System.Collections.Generic.KeyValuePair<string, UnityEngine.GameObject> entry in AudioClipsGameObjects) {
            if (entry.Value.GetComponent<UnityEngine.AudioSource>() != null) {
                entry.Value.GetComponent<UnityEngine.AudioSource>().clip.LoadAudioData();
            }
        }
        AreAudioClipsPrecached = true;
    }
    /// <summary>
    /// Caches the reverb filter on the Player-tagged object, loads the mixer, and resolves each
    /// group as the first match of FindMatchingGroups. The lists are created before precaching so
    /// that Update and ShouldPlay have them ready.
    /// </summary>
    public void Init() {
        UnityEngine.GameObject player = UnityEngine.GameObject.FindWithTag("Player");
        if (player != null) {
            reverbFilter = player.GetComponent<UnityEngine.AudioReverbFilter>();
        }
        Audios = new System.Collections.Generic.List<UnityEngine.GameObject>();
        // The mixer must load before the group lookups. Indexing [0] throws if a group name has no
        // match.
        mixer = UnityEngine.Resources.Load("Sounds/SHMixer") as UnityEngine.Audio.AudioMixer;
        mixerMaster = mixer.FindMatchingGroups("Master")[0];
        mixerSubmaster = mixer.FindMatchingGroups("Submaster")[0];
        mixerScaler = mixer.FindMatchingGroups("Scaler")[0];
        mixerGunshots = mixer.FindMatchingGroups("Gunshots")[0];
        mixerSfxEnvironment = mixer.FindMatchingGroups("Env SFX")[0];
        mixerSfxUnscaledEnvironment = mixer.FindMatchingGroups("Unscaled SFX")[0];
        mixerAmbience = mixer.FindMatchingGroups("Background")[0];
        mixerMusic = mixer.FindMatchingGroups("Music")[0];
        mixerInterfaceSFX = mixer.FindMatchingGroups("Interface SFX")[0];
        mixerInterfaceAmbience = mixer.FindMatchingGroups("Interface BG")[0];
        mixerInterfaceVoice = mixer.FindMatchingGroups("Interface voice")[0];
        mixerInterfaceLoading = mixer.FindMatchingGroups("Interface load")[0];
        mixerEnvironmentFader = mixer.FindMatchingGroups("EnvironmentSFX")[0];
        mixerBGGroupFader = mixer.FindMatchingGroups("BGGroupSFX")[0];
        mixerInterfaceFader = mixer.FindMatchingGroups("InterfaceSFX")[0];
        AudioSourcePlaying = new System.Collections.Generic.List<UnityEngine.AudioSource>();
        AudioSourceDisposed = new System.Collections.Generic.List<UnityEngine.AudioSource>();
        // The first AudioListener found in the scene, or null if there is none.
        Listener = UnityEngine.Object.FindObjectOfType<UnityEngine.AudioListener>();
        PrecacheAudioClips();
        // Retries any entry that came back null from the precache just done.
        ReloadMissingAudioClips();
        // Registers the five fader groups and pushes the saved volumes through ChangeMixerVolume.
        // A negative saved volume resets to the mixer default and is replaced by the normalized
        // value that ChangeMixerVolume returns.
        if (!inited) {
            AudioMixerSettings = new System.Collections.Generic.List<AudioManager.AudioMixerVolume>();
            AddMixerToSettings(mixerMaster);
            AddMixerToSettings(mixerMusic);
            AddMixerToSettings(mixerEnvironmentFader);
            AddMixerToSettings(mixerBGGroupFader);
            AddMixerToSettings(mixerInterfaceFader);
            Settings.Instance.MasterVolume = Instance.ChangeMixerVolume("Master", Settings.Instance.MasterVolume);
            Settings.Instance.AmbientVolume = Instance.ChangeMixerVolume("Music", Settings.Instance.AmbientVolume);
            Settings.Instance.SFXVolume = Instance.ChangeMixerVolume("SFX", Settings.Instance.SFXVolume);
            inited = true;
        }
    }
    /// <summary>
    /// Logs the key of each null clip and clears the precache flag if it finds one. The closing
    /// PrecacheAudioClips call then reloads the whole table, and it returns at once when nothing
    /// was missing. A resource that is truly absent stays null after this single retry.
    /// </summary>
    private void ReloadMissingAudioClips() {
        foreach (System.Collections.Generic.KeyValuePair<string, UnityEngine.AudioClip> entry in AudioClips) {
            if (entry.Value == null) {
                UnityEngine.Debug.Log("Uwaga! wynullowany klip o nazwie: " + entry.Key);
                AreAudioClipsPrecached = false;
            }
        }
        PrecacheAudioClips();
    }
    /// <summary>
    /// Reads the mixer's current value of the exposed parameter "&lt;group name&gt;Fader" as the
    /// default. The exposed parameter must exist under that exact name for GetFloat to succeed.
    /// </summary>
    public void AddMixerToSettings(UnityEngine.Audio.AudioMixerGroup mixerGroup) {
        AudioManager.AudioMixerVolume setting = new AudioManager.AudioMixerVolume();
        setting.MixerName = mixerGroup.name + "Fader";
        mixerGroup.audioMixer.GetFloat(setting.MixerName, out setting.DefaultVolume);
        AudioMixerSettings.Add(setting);
    }
    /// <summary>
    /// Applies volume to every registered fader whose name contains name, using a case-sensitive
    /// substring match. For example, "SFX" matches the EnvironmentSFX, BGGroupSFX and Interface SFX
    /// faders, while "Music" matches only the music fader. The method returns the 0..1 volume that
    /// is now in effect.
    /// </summary>
    public float ChangeMixerVolume(string name, float volume) {
        float defaultVolume = 0f;
        foreach (AudioManager.AudioMixerVolume setting in AudioMixerSettings) {
            if (setting.MixerName.Contains(name)) {
                // A negative volume means "restore default". When several faders match, the
                // returned value comes from the default of the last one matched.
                if (volume < 0f) {
                    mixer.SetFloat(setting.MixerName, setting.DefaultVolume);
                    defaultVolume = setting.DefaultVolume;
                } else {
                    // A linear map from 0..1 to -80..0 dB. For example, 0.5 gives (1-0.5)*-80 =
                    // -40 dB, 1 gives 0 dB and 0 gives -80 dB.
                    float decibels = (1f - volume) * -80f;
                    mixer.SetFloat(setting.MixerName, decibels);
                }
            }
        }
        // Converts the default in decibels back to the 0..1 scale. A default of -10 dB returns
        // (80-10)/80 = 0.875, and if nothing matched, defaultVolume stays 0 and the result is 1.
        if (volume < 0f) {
            return (80f + defaultVolume) / 80f;
        }
        return volume;
    }
    private void Update() {
        // Destroyed Unity objects compare equal to null, so this drops entries whose GameObjects
        // were destroyed elsewhere.
        Audios.RemoveAll(item => item == null);
        if (CustomAudioTimescale > -0.5f) {
            soundScale = CustomAudioTimescale;
        } else {
            // Target is the timescale divided by 0.65, clamped to 0..1. Any timescale of 0.65 or
            // more counts as full speed, and 0.13 gives 0.2. The Lerp closes 10% of the gap each
            // frame.
            soundScale = UnityEngine.Mathf.Lerp(soundScale, UnityEngine.Mathf.Clamp01(TimeControl.GetAggregateTargetTimescale() / 0.65f), 0.1f);
        }
        // Snaps the tail of the Lerp so that scaleMapping yields exact end values at normal speed.
        if (soundScale > 0.99f) {
            soundScale = 1f;
        }
        for (int i = 0; i < Audios.Count; i++) {
            UnityEngine.GameObject audio = Audios[i];
            // CompareTag on the AudioSource tests the tag of its GameObject. Tagged objects keep
            // their own pitch.
            if (!audio.GetComponent<UnityEngine.AudioSource>().CompareTag("IgnoreTimeScale")) {
                audio.GetComponent<UnityEngine.AudioSource>().pitch = scaleMapping(0.3f, 1f);
            }
        }
        UpdateMixers();
        AudioSourceDisposed.Clear();
        // Entries that are destroyed are queued for removal. Entries that are alive but not
        // playing, which includes finished and paused ones, get their GameObject destroyed, and
        // that GameObject becomes a null entry removed on a later frame.
        for (int i = 0; i < AudioSourcePlaying.Count; i++) {
            if (AudioSourcePlaying[i] == null || AudioSourcePlaying[i].gameObject == null) {
                AudioSourceDisposed.Add(AudioSourcePlaying[i]);
            } else if (!AudioSourcePlaying[i].isPlaying) {
                UnityEngine.Object.Destroy(AudioSourcePlaying[i].gameObject);
            }
        }
        for (int i = 0; i < AudioSourceDisposed.Count; i++) {
            AudioSourcePlaying.Remove(AudioSourceDisposed[i]);
        }
    }
    /// <summary>
    /// Skips the whole update on a long frame (over 0.2 s unscaled), so the fader ramps below do
    /// not jump by a large step after a hitch or while loading.
    /// </summary>
    private void UpdateMixers() {
        if (UnityEngine.Time.unscaledDeltaTime > 0.2f) {
            return;
        }
        // Each parameter interpolates from its first argument at soundScale 0.01 to its second at
        // soundScale 1. For example, pitch at soundScale 0.5 is about 0.646.
        mixer.SetFloat("Pitch", scaleMapping(0.3f, 1f));
        mixer.SetFloat("ReverbDryLevel", scaleMapping(-800f, 0f));
        mixer.SetFloat("ReverbLevel", scaleMapping(-400f, -10000f));
        mixer.SetFloat("ReverbDecayTime", scaleMapping(2f, 0f));
        mixer.SetFloat("ReverbHF", scaleMapping(-2000f, 0f));
        // The submaster fades out while the SHGUI background is missing or enabled, while the
        // player is dying, or while mixSubmasterFadeOut is set. Otherwise it fades in.
        if (SHGUI.current.Background == null || SHGUI.current.Background.enabled || PlayerActions.CURRENT.state == PlayerState.Dying || mixSubmasterFadeOut) {
            ambienceFader -= UnityEngine.Time.unscaledDeltaTime * 60f / fadeOutTime;
        } else {
            ambienceFader += UnityEngine.Time.unscaledDeltaTime * 60f / fadeInTime;
        }
        // The clamp keeps the fader inside -80..0, so a long fade-out cannot overshoot and delay
        // the next fade-in.
        ambienceFader = UnityEngine.Mathf.Clamp(ambienceFader, -80f, 0f);
        // (-80+80)*21000/80+1000 = 1000 Hz at silence. (0+80)*21000/80+1000 = 22000 Hz at full
        // level.
        envAudioLowPassFilter = (ambienceFader + 80f) * 21000f / 80f + 1000f;
        envAudioDistortion = (ambienceFader + 80f) * -0.85f / 80f + 0.85f;
        mixer.SetFloat("SubmasterFader", ambienceFader);
        if (mixBGFaderFadeOut) {
            // Same ramp as the submaster fader, but driven only by mixBGFaderFadeOut.
            bgFader -= UnityEngine.Time.unscaledDeltaTime * 60f / fadeOutTime;
        } else {
            bgFader += UnityEngine.Time.unscaledDeltaTime * 60f / fadeInTime;
        }
        bgFader = UnityEngine.Mathf.Clamp(bgFader, -80f, 0f);
        mixer.SetFloat("BGFader", bgFader);
        if (mixIntefaceBGFadeOut) {
            interfaceBGFader -= UnityEngine.Time.unscaledDeltaTime * 60f / fadeOutTime;
        } else {
            interfaceBGFader += UnityEngine.Time.unscaledDeltaTime * 60f / fadeInTime;
        }
        interfaceBGFader = UnityEngine.Mathf.Clamp(interfaceBGFader, -80f, 0f);
        mixer.SetFloat("InterfaceBGFader", interfaceBGFader);
    }
    /// <summary>
    /// Linear map of soundScale from 0.01..1 onto out_min..out_max. Values of soundScale below 0.01
    /// extrapolate past out_min.
    /// </summary>
    private float scaleMapping(float out_min, float out_max) {
        return (soundScale - 0.01f) * (out_max - out_min) / 0.99f + out_min;
    }
    /// <summary>
    /// Plays a prefab's AudioSource as a fully 3D sound at position. A null prefab returns a
    /// placeholder source. The prefab's AudioSource must have a clip, because clip.length sets the
    /// destroy delay.
    /// </summary>
    public UnityEngine.AudioSource PlaySound(UnityEngine.GameObject prefab, UnityEngine.Vector3 position, float pitchRandomization = 0f, int priority = 128) {
        if (prefab == null) {
            return ErrorProofEmptyAudioSource();
        }
        UnityEngine.GameObject go;
        // An object named "audio: SfxrSynth" is used directly rather than instantiated, so that
        // object itself is moved, played and scheduled for destruction.
        if (prefab.name != "audio: SfxrSynth") {
            go = CreateAudioSourceGameObject(prefab);
        } else {
            go = prefab;
        }
        UnityEngine.AudioSource source = go.GetComponent<UnityEngine.AudioSource>();
        go.transform.position = position;
        source.spatialBlend = 1f;
        source.playOnAwake = true;
        // Adds a uniform offset in [-r, r] to the prefab's pitch. With r = 0.1 and Random.value =
        // 0.75, the offset is 0.75*0.2-0.1 = +0.05.
        if (pitchRandomization > 0f) {
            source.pitch += UnityEngine.Random.value * pitchRandomization * 2f - pitchRandomization;
        }
        if (ShouldPlay(source, position, priority)) {
            source.Play();
        }
        // Destroyed half a second after the clip's nominal length. This does not account for
        // pitch, so a lowered pitch can cut the tail.
        UnityEngine.Object.Destroy(go, source.clip.length + 0.5f);
        return go.GetComponent<UnityEngine.AudioSource>();
    }
    /// <summary>
    /// Plays a clip as a new 2D sound, or as a 3D sound when position is given, routed to channel
    /// or Master. The source is registered with ShouldPlay, so Update destroys it once it stops,
    /// and there is no timed destroy here.
    /// </summary>
    public UnityEngine.AudioSource PlayClip(UnityEngine.AudioClip clip, System.Nullable<UnityEngine.Vector3> position = null, float volume = 1f, UnityEngine.Audio.AudioMixerGroup channel = null, int priority = 128, bool bypassEffects = false, bool isLooped = false, bool destroyOnLoad = true) {
        if (clip == null) {
            return ErrorProofEmptyAudioSource();
        }
        UnityEngine.GameObject go = CreateAudioSourceGameObject(clip, volume);
        UnityEngine.AudioSource source = go.GetComponent<UnityEngine.AudioSource>();
        // Interface voice, loading and SFX groups always skip effects, listener effects and reverb
        // zones, as does any call with bypassEffects set.
        if (bypassEffects || channel == mixerInterfaceVoice || channel == mixerInterfaceLoading || channel == mixerInterfaceSFX) {
            source.bypassEffects = true;
            source.bypassListenerEffects = true;
            source.bypassReverbZones = true;
        }
        if (position.HasValue) {
            go.transform.position = position.Value;
            source.spatialBlend = 1f;
        } else {
            source.spatialBlend = 0f;
        }
        if (isLooped) {
            source.loop = true;
        }
        source.outputAudioMixerGroup = channel != null ? channel : mixerMaster;
        source.priority = priority;
        // ShouldPlay receives the default 128 rather than the priority argument. The argument only
        // sets source.priority.
        if (ShouldPlay(source, position, 128)) {
            source.Play();
        } else {
            return ErrorProofEmptyAudioSource();
        }
        // The object survives scene loads, but it is still registered, so Update destroys it when
        // playback ends.
        if (!destroyOnLoad) {
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        return source;
    }
    /// <summary>
    /// Starts an endless loop routed to channel, or to the Background group by default, and records
    /// it in Loops so that it can be stopped by clip. It is not registered with ShouldPlay, so the
    /// cap never affects it and Update never destroys it.
    /// </summary>
    public UnityEngine.AudioSource PlayLoopedClip(UnityEngine.AudioClip clip, float volume = 1f, UnityEngine.Audio.AudioMixerGroup channel = null) {
        if (clip == null) {
            return ErrorProofEmptyAudioSource();
        }
        UnityEngine.GameObject go = CreateAudioSourceGameObject(clip, volume);
        UnityEngine.AudioSource source = go.GetComponent<UnityEngine.AudioSource>();
        go.name = "audio: " + clip.name;
        source.loop = true;
        // Clips whose name contains "Mus" get priority 1, near the top of Unity's 0-256 priority
        // scale where lower numbers are more important.
        if (clip.name.Contains("Mus")) {
            source.priority = 1;
        }
        source.Play();
        if (channel == mixerInterfaceVoice || channel == mixerInterfaceLoading || channel == mixerInterfaceSFX) {
            source.bypassEffects = true;
            source.bypassListenerEffects = true;
            source.bypassReverbZones = true;
        }
        source.outputAudioMixerGroup = channel != null ? channel : mixerAmbience;
        Loops.Add(source);
        return source;
    }
    /// <summary>
    /// Destroys the AudioSource component of every loop playing clip, leaving their GameObjects in
    /// place, then drops those entries from Loops.
    /// </summary>
    public void StopLoopedClip(UnityEngine.AudioClip clip) {
        Loops.FindAll(loop => loop.clip == clip).ForEach(loop => UnityEngine.Object.Destroy(loop));
        Loops.RemoveAll(loop => loop.clip == clip);
    }
    /// <summary>
    /// Unlike StopLoopedClip, this destroys each loop's whole GameObject.
    /// </summary>
    public void StopAllLoopedClips() {
        foreach (UnityEngine.AudioSource loop in Loops) {
            UnityEngine.Object.Destroy(loop.gameObject);
        }
        Loops.Clear();
    }
    /// <summary>
    /// Attaches an AudioFadeOutAndDestroy component that owns the rest of the fade. A null target
    /// is only logged.
    /// </summary>
    public void FadeoutAndDestroy(UnityEngine.GameObject go, float fadeTime = 1f) {
        if (go == null) {
            UnityEngine.Debug.Log("Trying to fade out a non-existing sound");
            return;
        }
        AudioFadeOutAndDestroy fade = go.AddComponent<AudioFadeOutAndDestroy>();
        fade.fadeoutTime = fadeTime;
    }
    /// <summary>
    /// Attaches an AudioFadeOut that fades the object to fadeOutVolume and leaves it alive.
    /// </summary>
    public void FadeoutAndLeave(UnityEngine.GameObject go, float fadeTime = 1f, float fadeOutVolume = 0f) {
        if (go == null) {
            UnityEngine.Debug.Log("Trying to fade out a non-existing sound");
            return;
        }
        AudioFadeOut fade = go.AddComponent<AudioFadeOut>();
        fade.fadeoutTime = fadeTime;
        fade.fadeOutVolume = fadeOutVolume;
    }
    public void FadeInAudio(UnityEngine.GameObject go, float fadeTime = 1f, float desVolume = 1f) {
        if (go == null) {
            UnityEngine.Debug.Log("Trying to fade in a non-existing sound");
            return;
        }
        AudioFadeIn fade = go.AddComponent<AudioFadeIn>();
        fade.fadeinTime = fadeTime;
        fade.desiredVolume = desVolume;
    }
    /// <summary>
    /// Substring, case-sensitive match against GameObject names. Sources created here are named
    /// "audio: &lt;clip name&gt;", so passing a clip name finds them. FindObjectsOfType skips
    /// inactive objects.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.AudioSource> FindAudioSourceOnScene(string goName) {
        UnityEngine.AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<UnityEngine.AudioSource>();
        System.Collections.Generic.List<UnityEngine.AudioSource> found = new System.Collections.Generic.List<UnityEngine.AudioSource>();
        foreach (UnityEngine.AudioSource source in sources) {
            if (source.gameObject.name.Contains(goName)) {
                found.Add(source);
            }
        }
        return found;
    }
    /// <summary>
    /// Attaches a fade component to every source whose name contains goName and returns the matched
    /// sources.
    /// </summary>
    public UnityEngine.AudioSource[] FindObjectAndFade(string goName, float fadeTime = 1f, float desVolume = 1f, bool fadeOut = false, bool destroy = true) {
        System.Collections.Generic.List<UnityEngine.AudioSource> found = FindAudioSourceOnScene(goName);
        foreach (UnityEngine.AudioSource source in found) {
            if (fadeOut) {
                if (destroy) {
                    AudioFadeOutAndDestroy fadeOutAndDestroy = source.gameObject.AddComponent<AudioFadeOutAndDestroy>();
                    // desVolume serves as the fade-out target as well as the fade-in target, so a
                    // fade-out that should reach silence needs desVolume 0.
                    fadeOutAndDestroy.fadeOutVolume = desVolume;
                    fadeOutAndDestroy.fadeoutTime = fadeTime;
                } else {
                    AudioFadeOut fadeOutOnly = source.gameObject.AddComponent<AudioFadeOut>();
                    fadeOutOnly.fadeOutVolume = desVolume;
                    fadeOutOnly.fadeoutTime = fadeTime;
                }
            } else {
                AudioFadeIn fadeIn = source.gameObject.AddComponent<AudioFadeIn>();
                fadeIn.desiredVolume = desVolume;
                fadeIn.fadeinTime = fadeTime;
            }
        }
        return found.ToArray();
    }
    /// <summary>
    /// Rate-limits repeats of the same object. The first call records the time and returns true.
    /// Later calls pass only once minimumDelay has elapsed since the last accepted call. For
    /// example, with 0.05 s, calls at 1.00, 1.03 and 1.06 return true, false and true. A rejected
    /// call does not move the timestamp.
    /// </summary>
    public bool verifyMinimumDelay(UnityEngine.Object clip) {
        if (lastPlayTime.ContainsKey(clip)) {
            if (UnityEngine.Time.realtimeSinceStartup - lastPlayTime[clip] > minimumDelay) {
                lastPlayTime[clip] = UnityEngine.Time.realtimeSinceStartup;
                return true;
            }
            if (DebugAudioManager) {
                UnityEngine.Debug.Log("Audio duplication avoided on: " + clip.name);
            }
            return false;
        }
        lastPlayTime.Add(clip, UnityEngine.Time.realtimeSinceStartup);
        return true;
    }
    /// <summary>
    /// Bare 2D source with logarithmic rolloff. playOnAwake is off, so nothing sounds until a
    /// caller invokes Play.
    /// </summary>
    private UnityEngine.GameObject CreateAudioSourceGameObject(UnityEngine.AudioClip clip, float volume = 1f) {
        UnityEngine.GameObject go = new UnityEngine.GameObject();
        go.name = "audio: " + clip.name;
        UnityEngine.AudioSource source = go.AddComponent<UnityEngine.AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.rolloffMode = UnityEngine.AudioRolloffMode.Logarithmic;
        source.volume = volume;
        return go;
    }
    /// <summary>
    /// Instantiates the prefab and keeps whatever AudioSource settings it carries.
    /// </summary>
    private UnityEngine.GameObject CreateAudioSourceGameObject(UnityEngine.GameObject prefab) {
        UnityEngine.GameObject go = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(prefab);
        go.name = "audio: " + prefab.name;
        return go;
    }
    /// <summary>
    /// Returned instead of null so that callers can set properties or call Stop without null
    /// checks. It has no clip and is not registered anywhere.
    /// </summary>
    private UnityEngine.AudioSource ErrorProofEmptyAudioSource() {
        UnityEngine.Debug.LogWarning("MISSING AUDIO CLIP!");
        return new UnityEngine.GameObject { name = "missingAudio!" }.AddComponent<UnityEngine.AudioSource>();
    }
    /// <summary>
    /// Sets both flags. UpdateMixers then ramps the submaster and background faders down at the
    /// fadeOutTime rate.
    /// </summary>
    public void AudioFadeOutSubmasterChannel() {
        mixSubmasterFadeOut = true;
        mixBGFaderFadeOut = true;
    }
    public void AudioFadeInSubmasterChannel() {
        mixSubmasterFadeOut = false;
        mixBGFaderFadeOut = false;
    }
    public void AudioFadeOutBGFader() {
        mixBGFaderFadeOut = true;
    }
    public void AudioFadeIntBGFader() {
        mixBGFaderFadeOut = false;
    }
    public void AudioFadeOutTerminalLoop() {
        mixIntefaceBGFadeOut = true;
    }
    public void AudioFadeInTerminalLoop() {
        mixIntefaceBGFadeOut = false;
    }
    /// <summary>
    /// When the tracked count is at or above the cap, it fades out (over 0.1 s) the first non-null
    /// tracked source outside the Background group whose priority value is numerically below
    /// priority. At most one source is faded per call. The new source is then registered and the
    /// method returns true. The position parameter is not read.
    /// </summary>
    private bool ShouldPlay(UnityEngine.AudioSource source, System.Nullable<UnityEngine.Vector3> position = null, int priority = 128) {
        if (AudioSourcePlaying.Count >= AudioSourceCap) {
            for (int i = 0; i < AudioSourcePlaying.Count; i++) {
                if (AudioSourcePlaying[i] == null) {
                    continue;
                }
                if (AudioSourcePlaying[i].outputAudioMixerGroup != mixerAmbience && AudioSourcePlaying[i].priority < priority) {
                    FadeoutAndDestroy(AudioSourcePlaying[i].gameObject, 0.1f);
                    break;
                }
            }
        }
        AudioSourcePlaying.Add(source);
        return true;
    }
    /// <summary>
    /// Short 2D interface click routed to channel or Master, with effects bypassed by default. The
    /// source is registered for cleanup and also destroyed at clip length plus 0.5 s.
    /// </summary>
    public UnityEngine.AudioSource PlayTerminalClip(UnityEngine.AudioClip clip, float volume = 0.2f, UnityEngine.Audio.AudioMixerGroup channel = null, int priority = 128, bool bypassEffects = true, bool isLooped = false, float pitch = 1f) {
        if (clip == null) {
            return ErrorProofEmptyAudioSource();
        }
        UnityEngine.GameObject go = new UnityEngine.GameObject();
        go.name = "audio: " + clip.name;
        UnityEngine.AudioSource source = go.AddComponent<UnityEngine.AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.volume = volume;
        source.spatialBlend = 0f;
        source.outputAudioMixerGroup = channel != null ? channel : mixerMaster;
        source.priority = priority;
        source.pitch = pitch;
        if (bypassEffects) {
            source.bypassEffects = true;
            source.bypassListenerEffects = true;
            source.bypassReverbZones = true;
        }
        if (ShouldPlay(source, null, 128)) {
            source.Play();
        }
        UnityEngine.Object.Destroy(go, source.clip.length + 0.5f);
        return source;
    }
    /// <summary>
    /// Starts at volume 0 and attaches an AudioFadeIn toward desVolume just before Play. A looped
    /// clip gets no timed destroy and keeps playing until stopped elsewhere, while a one-shot is
    /// destroyed at clip length plus 0.5 s.
    /// </summary>
    public UnityEngine.AudioSource FadeInTerminalClip(UnityEngine.AudioClip clip, float desVolume = 0.2f, float fadeTime = 1f, UnityEngine.Audio.AudioMixerGroup channel = null, int priority = 128, bool bypassEffects = false, bool isLooped = false) {
        if (clip == null) {
            return ErrorProofEmptyAudioSource();
        }
        UnityEngine.GameObject go = new UnityEngine.GameObject();
        go.name = "audio: " + clip.name;
        UnityEngine.AudioSource source = go.AddComponent<UnityEngine.AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.volume = 0f;
        source.spatialBlend = 0f;
        source.outputAudioMixerGroup = channel != null ? channel : mixerMaster;
        source.priority = priority;
        source.loop = isLooped;
        if (ShouldPlay(source, null, 128)) {
            FadeInAudio(source.gameObject, fadeTime, desVolume);
            source.Play();
        }
        if (!isLooped) {
            UnityEngine.Object.Destroy(go, source.clip.length + 0.5f);
        }
        return source;
    }
    /// <summary>
    /// Same as PlayLoopedClip except that spatialBlend is explicitly 0, so the loop is always 2D
    /// regardless of where the object sits.
    /// </summary>
    public UnityEngine.AudioSource PlayLoopedTerminalClip(UnityEngine.AudioClip clip, float volume = 1f, UnityEngine.Audio.AudioMixerGroup channel = null) {
        if (clip == null) {
            return ErrorProofEmptyAudioSource();
        }
        UnityEngine.GameObject go = new UnityEngine.GameObject();
        go.name = "audio: " + clip.name;
        UnityEngine.AudioSource source = go.AddComponent<UnityEngine.AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.volume = volume;
        source.spatialBlend = 0f;
        source.loop = true;
        if (clip.name.Contains("Mus")) {
            source.priority = 1;
        }
        source.Play();
        if (channel == mixerInterfaceVoice || channel == mixerInterfaceLoading || channel == mixerInterfaceSFX) {
            source.bypassEffects = true;
            source.bypassListenerEffects = true;
            source.bypassReverbZones = true;
        }
        source.outputAudioMixerGroup = channel != null ? channel : mixerAmbience;
        Loops.Add(source);
        return source;
    }
    /// <summary>
    /// Drops cursor sounds that arrive within 0.05 s of the last accepted one. An accepted tick may
    /// be followed by a newline sound at chance 20, so about 5% of the time.
    /// </summary>
    public void PlayCursorSound() {
        if (UnityEngine.Time.realtimeSinceStartup < lastPlaytime + 0.05f) {
            return;
        }
        lastPlaytime = UnityEngine.Time.realtimeSinceStartup;
        PlayTerminalClip(AudioClips["Sounds/Source/terminal_cursor"], 0.2f, mixerInterfaceSFX, 2, true, false, 1f);
        PlayNewLineSound(20, 0.1f);
    }
    /// <summary>
    /// variant is 1, 2 or 3 because the integer Range excludes its max. roll is uniform over
    /// 0..chance-1, so the sound plays with probability 1/chance, and a chance of 1 always plays.
    /// </summary>
    public void PlayNewLineSound(int chance = 5, float volume = 0.5f) {
        int variant = UnityEngine.Random.Range(1, 4);
        int roll = UnityEngine.Random.Range(0, chance);
        if (roll < 1) {
            PlayTerminalClip(AudioClips["Sounds/Source/R_terminal_newline_" + variant], volume, mixerInterfaceSFX, 2, true, false, 1f);
        }
    }
    /// <summary>
    /// Plays the enter click now and a random newline variant 0.1 s later through
    /// DelayedInvokeMarshal. The variant is chosen before enqueueing and captured by the lambda.
    /// </summary>
    public void PlayEnterSound() {
        int random = UnityEngine.Random.Range(1, 4);
        PlayTerminalClip(AudioClips["TERMINAL_ENTER"], 0.1f, mixerInterfaceSFX, 2, true, false, 1f);
        Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.Enqueue(() => {
            PlayTerminalClip(AudioClips["Sounds/Source/R_terminal_newline_" + random], 0.3f, mixerInterfaceSFX, 2, true, false, 1f);
        }, 0.1f, true);
    }
    /// <summary>
    /// One registered fader: the exposed mixer parameter name ("&lt;group&gt;Fader") and the
    /// decibel value it had when it was registered.
    /// </summary>
    public struct AudioMixerVolume {
        public string MixerName;
        public float DefaultVolume;
    }
}
