// The start: the scenes that the host builds, holding only the objects that the game's code looks up in them.
// Scripts are named as a scene names them and added by reflection, so the host builds whatever part of the
// game is compiled; a script whose class is missing is reported once and left out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

static class Scenes
{
    // Build order: Application.loadedLevel and loads by index count in this list. Only TitleScreen and
    // IntermissionScreen load by index (loadedLevel + 1), and no scene holds them.
    public static readonly string[] BuildOrder = { "PCFirst", "SHMenu" };

    static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        // SettingsInit loads the save and settings, then loads "SHMenu"; what it calls (SaveManager, Settings,
        // LocalizationLanguageSelector's statics, QualitySettings) finds nothing in the scene.
        ["PCFirst"] = () => Obj("SettingsInit", null, "SettingsInit"),
        // piOsMenuLauncher opens the first boot (SHGUI.current) or adds piOsMenu beside itself.
        ["SHMenu"] = () =>
        {
            Terminal();
            HollowPlayer();
            Obj("piOsMenuLauncher", null, "piOsMenuLauncher");
            // APPvideo (video.exe, backers.exe) finds the movie camera by name and turns it on while a movie plays.
            Obj("MovieCameraASCII", null, "UnityEngine.Camera", "BlitRenderTexture").GetComponent<Camera>().enabled = false;
            // Reloads the menu when the settings page changes the language.
            Obj("LocalizationLanguageSelector", null, "LocalizationLanguageSelector");
            // Found by no one: SupershoutHandler asks the messages server (SupershoutClient) every heartbeat and shows
            // what it sends through TextManager, a second apart.
            Obj("SupershoutHandler", null, "SupershoutHandler");
            // Found by no one: AttractModeMenu loads "AttractPC" when no key has been pressed for its idle time.
            Obj("AttractModeMenu", null, "AttractModeMenu");
        },
        // The attract scene that AttractModeMenu and AttractMode load. AttractSceneMovieTextureVideo loops the movie on
        // its screen's renderer with the screen's sound and shows the splash over the text camera (SHGUI.current); a key
        // stops both, turns the camera's BlitRenderTexture off and launches the first level.
        ["AttractPC"] = () =>
        {
            Terminal();
            HollowPlayer();
            GameObject camera = GameObject.FindWithTag("MainCamera");
            GameObject screen = Obj("AttractMovie", null, "UnityEngine.MeshRenderer", "UnityEngine.AudioSource", "AttractSceneMovieTextureVideo");
            Set(screen, "UnityEngine.MeshRenderer", "material", new Material((Shader)null) { mainTexture = new MovieTexture() });
            Set(screen, "AttractSceneMovieTextureVideo", "TextCamera", Get(camera, "UnityEngine.Camera"));
            Set(screen, "AttractSceneMovieTextureVideo", "BlitRenderTexture", Add(camera, "BlitRenderTexture"));
        },
        // The legacy uGUI menu: SEG_WELCOMEBACK and SEG_THESYSTEMHASYOU end in it, and its IntroScreen reloads it on
        // Escape. No LevelSetup: nothing here finds one.
        ["MenuNC"] = () =>
        {
            // SHGUI.current and PlayerActions.CURRENT: AudioManager.UpdateMixers reads them every frame.
            Obj("SHGUI", null, "SHGUI");
            // AudioManager.Instance: the Prompter's keys and the title's words (TextManager); IntroPrompterScript takes
            // the title's clips from AudioManager.AudioClips, which it fills before the player's Awake reads them.
            Obj("AudioManager", null, "AudioManager");
            HollowPlayer();
            // CameraEffectsManager.Instance: IntroPrompterScript.endIntro looks for it.
            Obj("CameraEffectsManager", null, "Utilities.CameraEffects.CameraEffectsManager");
            // TextManager.THIS: the title, the hints and the intro screen's words.
            Obj("_TextOverlay", null, "TextManager");
            // TutorialManager.CURRENT: the intro screen's hint and LevelButtonHandler.
            Obj("TutorialManager", null, "TutorialManager");
            // MenuScreen selects the active level's button through the EventSystem.
            Obj("EventSystem", null, "UnityEngine.EventSystems.EventSystem");
            LegacyMenu();
        },
    };

    static readonly Assembly[] assemblies = { Load("Assembly-CSharp"), typeof(GameObject).Assembly, Load("Plugins") };
    static readonly HashSet<string> reported = new HashSet<string>();
    static XDocument gameData;
    static List<Type> types;

    public static void Build(string sceneName)
    {
        if (table.TryGetValue(sceneName, out Action build))
            build();
        else if (ListedLevels().Any(level => level.Attribute("scene").Value == sceneName))
            Level(sceneName);
        else
            Debug.LogError("The host has no scene named " + sceneName);
    }

    // What every scene after the first holds: the terminal GUI and the managers that its apps and the level
    // flow reach through their statics.
    static void Terminal()
    {
        // SHGUI.current: every app, launcher and console script draws through it; it makes its own Text.
        Obj("SHGUI", null, "SHGUI");
        // AudioManager.Instance: the terminal's, menu's and levels' sounds.
        Obj("AudioManager", null, "AudioManager");
        // CameraEffectsManager.Instance["BlackMenuIn"] and the other named effects.
        Obj("CameraEffectsManager", null, "Utilities.CameraEffects.CameraEffectsManager");
        // GlobalShaderValueControl.Instance: the settings pages and the monitors.
        Obj("GlobalShaderValueControl", null, "GlobalShaderValueControl");
        // TextManager.THIS: the launchers clear it, segues and levels show their words through it.
        Obj("_TextOverlay", null, "TextManager");
        // LevelSetup.Awake reads GameData.xml into Levels (the menu's level list) and sets CurrentLevelInfo.
        Obj("LevelSetup", null, "LevelSetup");
        // TutorialManager.CURRENT: LevelSetup.PrepareForLoadingLevel resets its knowledge when a level launches.
        Obj("TutorialManager", null, "TutorialManager");
        // Found by no one: MainDebug keeps the debug switches; with allowDebugKeys its F12 unlocks and launches the
        // next level through SHGUI.current.
        Obj("MainDebug", null, "MainDebug");
    }

    // A scene that GameData.xml lists, by the script that it holds: a segue's (SegwayBase) sits on "_SegwayOmni",
    // a talking scene's (TalkingSceneBase) beside the Prompter (Prompter.CURRENT), a console script's
    // (ConsoleScriptBase, an intermission) on its own object; the other scenes are levels.
    static void Level(string sceneName)
    {
        Terminal();
        XElement listed = ListedLevels().First(level => level.Attribute("scene").Value == sceneName);
        if (sceneName.StartsWith("SEG_") || sceneName.StartsWith("_SEGWAY"))
            HollowPlayer(Scripts(sceneName));
        else if (listed.Attribute("talking") != null)
        {
            HollowPlayer();
            Obj("Prompter", null, new[] { "Prompter" }.Concat(Scripts(sceneName)).ToArray());
        }
        else if (listed.Attribute("intermission") != null && LevelScripts(sceneName).Length == 0)
        {
            HollowPlayer();
            Obj(sceneName, null, Scripts(sceneName));
        }
        else
        {
            PlayerRig();
            FlowControl(sceneName);
        }
    }

    // The menus, segues, talking and console scenes hold a player too: AudioManager.UpdateMixers reads
    // PlayerActions.CURRENT every frame. "_SegwayOmni" (which LevelSetup takes for a menu) puts it in
    // WydmuszkaMode, where it does nothing; its Awake needs a CustomCollider below it, and its Start then
    // finds the camera's Antialiasing to turn it off.
    static void HollowPlayer(params string[] segwayScripts)
    {
        Obj("_SegwayOmni", null, segwayScripts);
        Child(Obj("_Player", "Player", "PlayerActions"), "Collider", null, "CustomCollider");
        GameObject camera = Obj("Camera", "MainCamera", "UnityEngine.Camera", "UnityEngine.AudioListener", "UnityStandardAssets.ImageEffects.Antialiasing");
        // The terminal's menus open clicker1.exe (APPshclicker), which turns Crosshair2D.Instance off while it runs.
        Crosshairs();
        // CameraManager.Instance: Crosshair2D.Update reads its blackness fade and crosshair ray. Its Awake finds
        // "UICamera" and "_Camera", whose StandardCameraPrefab hands over the scene's camera and a blackness camera.
        Obj("UICamera", null, "UnityEngine.Camera");
        GameObject cameras = Obj("_Camera", null, "StandardCameraPrefab");
        Set(cameras, "StandardCameraPrefab", "StandardCamera", Get(camera, "UnityEngine.Camera"));
        Set(cameras, "StandardCameraPrefab", "BlacknessCamera", Get(Child(cameras, "BlacknessCamera", null, "UnityEngine.Camera"), "UnityEngine.Camera"));
        Obj("CameraManager", null, "CameraManager");
    }

    // The class named after the scene; a segue stub has none (LevelSetup adds the script that GameData names).
    static string[] Scripts(string sceneName)
    {
        return sceneName.StartsWith("_SEGWAYSTUB") ? new string[0] : new[] { sceneName };
    }

    // LevelTimeline.SpecialCheck: the level's script is "<scene>FlowControl" or "<scene>FlowControlVariant<x>",
    // with blanks made '_' and '#' dropped.
    static string LevelScript(string sceneName)
    {
        return sceneName.Replace(' ', '_').Replace("#", string.Empty) + "FlowControl";
    }

    static string[] LevelScripts(string sceneName)
    {
        string expected = LevelScript(sceneName);
        return Types().Where(t => t.Name == expected || t.Name.StartsWith(expected + "Variant")).Select(t => t.Name).ToArray();
    }

    // The object tagged "FlowControl" (LevelSetup.Awake, SwitchToFlowControl). A level with variants has one
    // inactive child per variant, named as GameData.xml's flowControl and SwitchToFlowControl name them
    // ("LevelFlowControl<x>", in TowerTop3 "LevelFlowControlLevel<x>"), and LevelSetup turns the level's one on;
    // otherwise one child carries the script.
    static void FlowControl(string sceneName)
    {
        GameObject holder = Obj("FlowControl", "FlowControl");
        string[] scripts = LevelScripts(sceneName);
        string expected = LevelScript(sceneName);
        if (!scripts.Contains(expected) && scripts.Length > 0)
        {
            bool levelNames = ListedLevels().Any(l => l.Attribute("scene").Value == sceneName
                && ((string)l.Attribute("flowControl") ?? string.Empty).StartsWith("LevelFlowControlLevel"));
            foreach (string script in scripts)
            {
                string variant = script.Substring(expected.Length + "Variant".Length);
                GameObject child = Child(holder, (levelNames ? "LevelFlowControlLevel" : "LevelFlowControl") + variant, null, FlowScripts(script));
                if (variant == "Endless")
                    Endless(child);
                child.SetActive(false);
            }
        }
        else
        {
            Child(holder, "LevelFlowControl", null, FlowScripts(expected));
            if (!ListedLevels().Any(l => l.Parent.Name == "Story" && l.Attribute("scene").Value == sceneName))
                Endless(null);
        }
    }

    // LevelTimeline.Init finds LevelFlowControl and CyberspaceFlowControl (the cyberspace levels' steps) beside
    // the level's script.
    static string[] FlowScripts(string script)
    {
        return new[] { "LevelFlowControl", "CyberspaceFlowControl", script };
    }

    // LevelSetup.Awake tells an endless level by an active object named "EndlessControl" (in a level that is also
    // a story level, under its Endless variant, which LevelSetup turns on first) and sets its mode;
    // EndlessControl.Start finds the "SummaryCamera".
    static void Endless(GameObject parent)
    {
        Child(parent, "EndlessControl", null, "EndlessControl");
        Child(parent, "SummaryCamera", null, "UnityEngine.Camera");
    }

    // The player and the managers that the level's code reaches. TimeControl comes first: its Awake starts the
    // time shifters' registry afresh, and the player's scripts register theirs in their own Awake.
    static void PlayerRig()
    {
        Obj("TimeControl", null, "TimeControl");
        // AchievementManager.Instance: guns, katana and enemies count kills into it.
        Obj("AchievementManager", null, "AchievementManager");
        // CameraManager.Awake finds "UICamera" and "_Camera", whose StandardCameraPrefab hands over the cameras.
        Obj("UICamera", null, "UnityEngine.Camera");
        // CameraShaker.THIS: PlayerActions shakes the view on hits; it moves the object it sits on, "_Camera".
        GameObject cameras = Obj("_Camera", null, "StandardCameraPrefab", "CameraShaker");
        // The player's camera carries what CyberspaceFlowControl.AsciiFilter finds (DepthOfField, ReplayRecorder) and
        // the captures it and CameraManager get by name (ScreenCaptureToMonitorTexture.GetInstance).
        // GlowHitter tints the camera's GlowEffect when the player is hit.
        GameObject standard = Child(cameras, "Camera", "MainCamera", "UnityEngine.Camera", "UnityEngine.AudioListener", "GlowEffect",
            "UnityStandardAssets.ImageEffects.DepthOfField", "Utilities.Replays.ReplayRecorder", "ScreenCaptureToMonitorTexture");
        Set(standard, "ScreenCaptureToMonitorTexture", "Name", "MonitorCapture");
        Set(Child(standard, "AsciiCapture", null, "ScreenCaptureToMonitorTexture"), "ScreenCaptureToMonitorTexture", "Name", "AsciiCapture");
        // CameraProxy.Instance: CameraManager gives the camera its field of view back through it. QualityEffectReferencer
        // .Instance: the screenshot steps of LevelTimeline show their pictures through its BlitRenderTexture effect.
        Add(standard, "CameraProxy");
        Set(standard, "CameraProxy", "Camera", Get(standard, "UnityEngine.Camera"));
        Add(standard, "BlitRenderTexture");
        Add(standard, "QualityEffectReferencer");
        Set(standard, "QualityEffectReferencer", "BlitRenderTextureEffect", Get(standard, "BlitRenderTexture"));
        GameObject blackness = Child(cameras, "BlacknessCamera", null, "UnityEngine.Camera");
        Set(cameras, "StandardCameraPrefab", "StandardCamera", Get(standard, "UnityEngine.Camera"));
        Set(cameras, "StandardCameraPrefab", "BlacknessCamera", Get(blackness, "UnityEngine.Camera"));
        // "_Player" (AppMainMenu), tagged "Player" (AudioManager, BriraroAiManager and the enemies): PlayerController
        // finds CharacterController, CameraManager and HandManager beside it and the child "Forward"; HandManager
        // the children "Hands/Standard"; PlayerActions a CustomCollider below it and two CameraLooks, the root's for
        // yaw and the head's for pitch; CameraManager puts "_Camera" under its Container, the head.
        GameObject player = Obj("_Player", "Player", "UnityEngine.CharacterController", "CameraLook", "CameraManager", "HandManager", "PlayerController", "PlayerActions", "CameraLookTimeControl");
        Child(player, "Forward", null);
        // PlayerController stands on what its rays meet on the Environment layer: the level's floor, a wide box whose
        // top is 1.6 below the player's start, where the code puts his feet (his position is his eyes). The controller's
        // capsule hangs below the eyes, so that PlayerController stands him that high (0.11 + height + center.y / 2).
        Set(player, "PlayerController", "groundLayers", (LayerMask)LayerMask.GetMask("Environment"));
        player.GetComponent<CharacterController>().center = new Vector3(0f, -1f, 0f);
        GameObject floor = Obj("Floor", null, "UnityEngine.BoxCollider");
        floor.layer = LayerMask.NameToLayer("Environment");
        floor.GetComponent<BoxCollider>().size = new Vector3(1000f, 1f, 1000f);
        floor.transform.position = player.transform.position + Vector3.down * 2.1f;
        // The head's Animation holds the camera's death clip (blank), whose event at its end tells the receiver beside it.
        GameObject head = Child(player, "Head", null, "CameraLook", "UnityEngine.Animation", "CameraDeathAnimationEventReciever");
        AnimationClip death = new AnimationClip { name = "PlayerCameraDeath", length = 1f };
        death.AddEvent(new AnimationEvent { time = death.length, functionName = "OnDeathAnimationComplete" });
        head.GetComponent<Animation>().AddClip(death, death.name);
        Set(head, "CameraLook", "axes", 2);
        Set(player, "CameraManager", "Container", head.transform);
        // CameraManager hands the camera to its CameraLookTimeControl, whose turning moves time; CameraAnimation:
        // PlayerActions plays the camera's death and idle clips on it.
        Set(player, "CameraManager", "CameraLookTimeControl", Get(player, "CameraLookTimeControl"));
        Set(player, "CameraManager", "CameraAnimation", Get(head, "UnityEngine.Animation"));
        Child(Child(player, "Hands", null), "Standard", null);
        // Found by no one (CameraLookTimeControl reads its lockLookShifter): PlayerDebugActions, with MainDebug.allowDebugKeys,
        // opens the console (AppSHConsole) on the backquote and switches god mode on G.
        Add(player, "PlayerDebugActions");
        Child(player, "Collider", null, "CustomCollider");
        // HandManager.Start gives the player the takedown (bare hands) weapon from this prefab; the weapon sets the
        // state of its PlayerHand every frame, and the cyberspace steps hide the hand's renderer.
        Set(player, "HandManager", "takedownWeapon", Prefab("TakedownWeapon", () =>
        {
            GameObject weapon = Obj("TakedownWeapon", null, "TakedownWeapon");
            Set(weapon, "TakedownWeapon", "PlayerHand", Get(Child(weapon, "Hand", null, "UnityEngine.MeshRenderer", "UnityEngine.Animator", "PlayerHand"), "PlayerHand"));
            return weapon;
        }));
        Crosshairs();
        // BriraroAiManager.CURRENT: enemies and their factories register with it; its Awake finds the player.
        Obj("BriraroAiManager", null, "BriraroAiManager");
        // AIEnvironment.Instance: the enemies' cover and paths (BriraroAiManager, PlayerActions).
        Obj("AIEnvironment", null, "AIEnvironment");
        // TeleportPower.Instance: the hotswitch (PlayerActions, the level scripts); its Awake copies the particles.
        GameObject hotswitch = Obj("TeleportPower", null, "TeleportPower");
        Set(hotswitch, "TeleportPower", "ParticlesPrefab", Prefab("HotswitchParticles", () => Obj("HotswitchParticles", null)));
        // DampedCameraFollower.current: the hotswitch reads where the view stands (TeleportPower.Use); PlayerActions and
        // the takedowns snap it to the player's camera.
        Set(Obj("DampedCameraFollower", null, "DampedCameraFollower"), "DampedCameraFollower", "CameraToFollow", Get(standard, "UnityEngine.Camera"));
        // BralarixRecorder.Current: the replay marks throws, pickups and kills (PlayerActions, HandManager, enemies).
        Obj("BralarixRecorder", null, "BralarixRecorder");
        // Found by no one: SHReplays records the level from its start, runs the replay clock (SHReplaysManager) and
        // ends the recording and a replay's playback when the level unloads.
        Obj("SHReplays", null, "SHReplays.SHReplays");
        // Folders.Awake finds the folders that bullets, trails, particles, decals, pickups, sounds, debris and enemies go in.
        foreach (string folder in new[] { "Particles", "Bullets", "Trails", "Decals", "Pickups", "Audio", "Debris", "AI" })
            Obj(folder, null);
        Obj("Folders", null, "Folders");
        // CommentaryManager.Instance: the scripts of TowerTop3 and the ending say their one-liners through it.
        Obj("CommentaryManager", null, "CommentaryManager");
        // Found by no one: SpeedrunTimers shows its real-time and level-time texts as speedrun.exe's setting
        // (config.json) says; the scene leaves both off.
        GameObject timers = Obj("SpeedrunTimers", null, "SpeedrunTimers");
        foreach (string field in new[] { "SpeedrunTimerRT", "SpeedrunTimerVT" })
        {
            Component text = Add(Child(timers, field, null), "UnityEngine.UI.Text");
            ((Behaviour)text).enabled = false;
            Set(timers, "SpeedrunTimers", field, text);
        }
        // Found by no one: AttractMode loads "AttractPC" when "_Player" has not moved or turned for its idle time.
        Obj("AttractMode", null, "AttractMode");
        // GlowHitter.THIS: PlayerActions and the weapons flash the hits through its statics.
        Obj("GlowHitter", null, "GlowHitter");
        // Pause.Instance: PlayerActions leaves to the menu through it. BralarixPlayer.Current: the replay after a
        // level; Pause and APPrestartlevel read it.
        Obj("Pause", null, "Pause");
        Obj("BralarixPlayer", null, "BralarixPlayer");
        // PoolerScript.Instance: bullets and trails; StaticParticles.CURRENT: hits and glass; MaterialDefinitions.Instance:
        // the materials that renderers and replays look up.
        Obj("PoolerScript", null, "PoolerScript");
        Obj("StaticParticles", null, "StaticParticles");
        Obj("MaterialDefinitions", null, "MaterialDefinitions");
    }

    // Crosshair2D.Instance: weapons and the level flow set the crosshair. Its Awake keys one
    // Crosshair child per type (each tints its renderer's material); it shows HotswitchCrosshair.Instance and turns
    // its CrosshairCamera off while the screen is black.
    static void Crosshairs()
    {
        GameObject crosshair = Obj("Crosshair2D", null, "Crosshair2D");
        Child(crosshair, "HotswitchCrosshair", null, "HotswitchCrosshair");
        Type crosshairType = Find("Crosshair")?.GetField("Type").FieldType;
        foreach (object type in crosshairType == null ? new object[0] : Enum.GetValues(crosshairType))
        {
            GameObject child = Child(crosshair, type.ToString(), null, "UnityEngine.MeshRenderer", "Crosshair");
            Set(child, "Crosshair", "Type", type);
            Set(child, "UnityEngine.MeshRenderer", "material", new Material((Shader)null));
        }
        Set(crosshair, "Crosshair2D", "CrosshairCamera", Get(Child(crosshair, "CrosshairCamera", null, "UnityEngine.Camera"), "UnityEngine.Camera"));
    }

    // MenuNC's menu. IntroPrompterScript (on the Prompter, Prompter.CURRENT) types the boot text, darkening its Limited
    // image, then lets the player in; it comes first, since on a return from a level its Start moves to the level list
    // before that list fills itself. MainMenu (MainMenu.Instance) slides between its Screens, the IntroScreen and the
    // LevelsScreen, which fills itself from GameData's story with copies of its button prototype (a LevelButtonHandler
    // and a label), and shows an arrow toward each neighbour.
    static void LegacyMenu()
    {
        GameObject prompter = Obj("Prompter", null, "Prompter", "IntroPrompterScript");
        Set(prompter, "IntroPrompterScript", "Limited", Get(Child(prompter, "Limited", null, "UnityEngine.UI.Image"), "UnityEngine.UI.Image"));
        GameObject menu = Obj("MainMenu", null, "UnityEngine.RectTransform", "MainMenu");
        GameObject intro = Child(menu, "Intro", null, "UnityEngine.RectTransform", "IntroScreen");
        GameObject levels = Child(menu, "Levels", null, "UnityEngine.RectTransform", "LevelsScreen");
        GameObject button = Child(levels, "Button", null, "UnityEngine.RectTransform", "UnityEngine.UI.Image", "UnityEngine.UI.Button", "LevelButtonHandler");
        Child(button, "Label", null, "UnityEngine.RectTransform", "UnityEngine.UI.Text");
        // A click (the event system's submit) on a level's button asks its handler to load the level.
        button.GetComponent<UnityEngine.UI.Button>().onClick.AddPersistentListener((MonoBehaviour)Get(button, "LevelButtonHandler"), "OnLevelButtonClicked", false);
        Set(levels, "LevelsScreen", "ButtonPrototype", button);
        Set(levels, "LevelsScreen", "FillLevelsList", true);
        Set(levels, "LevelsScreen", "xmlElementsToLoad", "Story");
        SetList(intro, "IntroScreen", "ButtonsList");
        SetList(levels, "LevelsScreen", "ButtonsList");
        SetList(menu, "MainMenu", "Screens", Get(intro, "IntroScreen"), Get(levels, "LevelsScreen"));
        Set(menu, "MainMenu", "LeftArrow", Child(menu, "LeftArrow", null));
        Set(menu, "MainMenu", "RightArrow", Child(menu, "RightArrow", null));
    }

    // A prefab (an asset, outside the scene) that a scene script holds, built through Resources.PrefabBuilders.
    static GameObject Prefab(string name, Func<GameObject> build)
    {
        string path = "Host/" + name;
        Resources.PrefabBuilders[path] = build;
        return Resources.Load<GameObject>(path);
    }

    static IEnumerable<XElement> ListedLevels()
    {
        if (gameData == null)
            gameData = XDocument.Parse(Resources.Load<TextAsset>("GameData").text);
        return gameData.Descendants("Level");
    }

    // A scene object with the named scripts (tag null: untagged).
    static GameObject Obj(string name, string tag, params string[] scripts)
    {
        return Child(null, name, tag, scripts);
    }

    static GameObject Child(GameObject parent, string name, string tag, params string[] scripts)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        if (tag != null)
            go.tag = tag;
        foreach (string script in scripts)
            Add(go, script);
        return go;
    }

    static Component Add(GameObject go, string script)
    {
        Type type = Find(script);
        return type == null ? null : go.GetComponent(type) ?? go.AddComponent(type);
    }

    static Component Get(GameObject go, string script)
    {
        Type type = Find(script);
        return type == null ? null : go.GetComponent(type);
    }

    // A serialized value that the scene sets on a script (a field, or an engine component's property) and the code
    // relies on.
    static void Set(GameObject go, string script, string field, object value)
    {
        Component component = Get(go, script);
        FieldInfo info = component?.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (info != null)
            info.SetValue(component, info.FieldType.IsEnum ? Enum.ToObject(info.FieldType, value) : value);
        else
            component?.GetType().GetProperty(field)?.SetValue(component, value);
    }

    // A list that the scene stores on a script (the engine never leaves one null), holding the given items.
    static void SetList(GameObject go, string script, string field, params object[] items)
    {
        Component component = Get(go, script);
        FieldInfo info = component?.GetType().GetField(field);
        if (info == null)
            return;
        System.Collections.IList list = (System.Collections.IList)(info.GetValue(component) ?? Activator.CreateInstance(info.FieldType));
        foreach (object item in items)
            list.Add(item);
        info.SetValue(component, list);
    }

    static IEnumerable<Type> Types()
    {
        if (types == null)
            types = assemblies.Where(a => a != null).SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t)).ToList();
        return types;
    }

    static Type Find(string name)
    {
        Type type = Types()
            .OrderBy(t => t.FullName == name ? 0 : 1)
            .FirstOrDefault(t => t.FullName == name || t.Name == name);
        if (type == null && reported.Add(name))
            Debug.LogWarning("The host leaves out " + name + ": no such script is built");
        return type;
    }

    static Assembly Load(string name)
    {
        try
        {
            return Assembly.Load(name);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
