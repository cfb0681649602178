/*
 * Runs the hall-of-fame level as a queued timeline. On a first play with no challenge, a temporary
 * GUI view is shown at a trigger. After that come two enemy waves and a kill-them-all ending,
 * which saves the hallOfFame flag and turns white-material renderers to concrete. A disconnect
 * audio loop is started and repeatedly faded, and a location-search app and a fast screenshot
 * slideshow are shown. Gun pickups are then disabled, a static fade to black plays and the next
 * level loads. Values created inside steps, such as disconnectLoop and screenshotsAudio, are read
 * by later steps, so the order of steps matters.
 */
using System;
using UnityEngine;


public class hallOfFameFlowControl : LevelTimeline
{
    public GameObject SecondEnemiesToSpawn;
    public GameObject LastEnemyToSpawn;

    public GameObject BlockRestart;


    public GameObject Pb_Trigger;
    public GameObject Enemies_Trigger;


    public Texture HallImage;
    public Texture HallImage2;
    public Texture HallImage3;
    public Material Concrete;

    AudioSource disconnectLoop;

    AudioFadeIn fadeofdisconnectLoop;


    // Use this for initialization
    void Start()
    {
        Init();

        WaitForLevelLoad();

        StandardFadeIn(1);

        // Checked once while Start builds the timeline, so the intro steps are either all queued
        // or all skipped.
        if (LevelSetup.CurrentLevelPlayCount == 0 && GameplayModifiers.CurrentChallenge == null)
        {
            WaitUntilPlayerEntersTrigger(Pb_Trigger);

            StaticPunch();
            ExecuteFunction(() =>
       {

           flow.AudioFadeOutSubmasterChannel(0.5f);
       });
            WaitRealtime(0.25f);


            // The black menu effect plays forward when the view starts and reversed when it ends,
            // framing the app.
            ImplementedAction(() => flow.LaunchSHGUIApp(new SHGUItempview(0.85f)
            .SetCursorDraw(false), true, true))
                .OnStart(() => { Utilities.CameraEffects.CameraEffectsManager.Instance["BlackMenuIn"].Play(); })
               .OnEnd(() => { Utilities.CameraEffects.CameraEffectsManager.Instance["BlackMenuIn"].Play(Utilities.CameraEffects.PlayMode.Reversed); });
            ExecuteFunction(() =>
            {
                flow.AudioFadeInSubmasterChannel(0.5f);
            });
            StaticPunch();

        }

        WaitUntilPlayerEntersTrigger(Enemies_Trigger);

        Wait(1);


        SpawnEnemy

            (SecondEnemiesToSpawn);

        Wait(0.1f);

        // The last enemy spawns once fewer than 2 enemies remain.
        EnemyCountBelow(2);

        SpawnEnemy

            (LastEnemyToSpawn);

        //-----------------------------------------
        // LEVEL ENDING STUFF
        //-----------------------------------------
        KillemAllEnding(true);


        ExecuteFunction(() =>
        {
            SaveManager.Instance.SaveData["hallOfFame"] = true;
        });

        Interpolator("StaticPunch");


        //-----------------------------------------
        ExecuteFunction(() =>
        {
            // Accessing renderer.materials gives instance copies whose names carry an added
            // suffix, so names are matched with StartsWith. When any slot matches, every slot on
            // that renderer becomes Concrete.
            Renderer[] allRenderers = GameObject.FindObjectsOfType<Renderer>();

            // Iteruj przez każdy renderer
            foreach (Renderer renderer in allRenderers)
            {
                bool containsNumatWhite = false;
                for (int i = 0; i < renderer.materials.Length; i++)
                {
                    Material material = renderer.materials[i];
                    if (material.name.StartsWith("numat white emission power") || material.name.StartsWith("numat white POLICE"))
                    {
                        containsNumatWhite = true;
                        break;
                    }
                }

                if (containsNumatWhite)
                {
                    Material[] materials = renderer.materials;
                    for (int i = 0; i < materials.Length; i++)
                    {
                        materials[i] = Concrete;
                    }

                    // The materials array is a copy, so the change only takes effect when it is
                    // assigned back.
                    renderer.materials = materials;
                }
            }
        });

        Activate(BlockRestart);


        ExecuteFunction(() =>
        {

            flow.AudioFadeOutSubmasterChannel(0.5f);

            // The loop starts silent and fades in to 0.5 over 5 seconds. Later steps reuse
            // disconnectLoop, so they must run after this one.
            disconnectLoop =
              AudioManager.Instance.PlayClip(AudioManager.AudioClips["DisconnectLooping"],
              null,
              0f,
              AudioManager.Instance.mixerInterfaceSFX, 128, true, true, false);

            disconnectLoop.gameObject.AddComponent<AudioFadeIn>();
            fadeofdisconnectLoop = disconnectLoop.gameObject.GetComponent<AudioFadeIn>();
            fadeofdisconnectLoop.desiredVolume = 0.5f;

            fadeofdisconnectLoop.fadeinTime = 5f;
        });

        WaitRealtime(3.5f);

        DisplayText(LocalizationAccessHelperExtensions.T("hallOfFameFlowControl.03.THEY_WEREN_T_THE_ONLY_ONES"), 2);

        WaitRealtime(3.5f);

        StaticPunch();

        ExecuteFunction(() => { play(); });
        WaitRealtime(0.2f);

        WaitRealtime(0.25f);

        ExecuteFunction(() =>
        {
            // Each fade adds a new component to the loop's GameObject rather than reusing the
            // earlier one.
            disconnectLoop.gameObject.AddComponent<AudioFadeOut>().fadeoutTime = 0.2f;
        });

        RunSHApp(GetLocationView(), true, true);

        StaticPunch();

        ExecuteFunction(() => { play(); });

        ExecuteFunction(() =>
        {
            disconnectLoop.gameObject.AddComponent<AudioFadeIn>().fadeinTime = 0.5f;
        });


        WaitRealtime(0.2f);

        //WIELE SCREENSHOTOW
        WaitRealtime(3.5f);

        // Runs immediately while Start is building the timeline, and its returned count sets how
        // many slideshow steps are queued.
        int screenshotsCount = PrepareScreenshots("Textures/HackerScreenshots");

        StaticPunch();
        WaitRealtime(0.25f);
        StaticPunch();
        WaitRealtime(0.25f);
        StaticPunch();

        WaitRealtime(0.25f);

        AudioSource screenshotsAudio = null;

        // screenshotsAudio is assigned here and read by a later step that fades it out and
        // destroys it.
        ExecuteFunction(() =>
        {
            disconnectLoop.gameObject.AddComponent<AudioFadeOut>().fadeoutTime = 0.2f;
            screenshotsAudio =
            Audio.PlayClip(AudioManager.AudioClips["ShowHackerScreenshots"],
               null,
               1,
               Audio.mixerInterfaceSFX, 128, true, false, false);
        });

        // Queues one step per prepared screenshot, each lasting 0.025 seconds. For example, 40
        // screenshots give about one second of slideshow.
        for (int i = 0; i < screenshotsCount; i++)
        {
            ShowNextScreenshot(string.Empty, true, 0.025f);
        }


        ExecuteFunction(() =>
        {

            screenshotsAudio.gameObject.AddComponent<AudioFadeOutAndDestroy>();
            Audio.PlayClip(AudioManager.AudioClips["ShowHackerScreenshotsEnd"],
            null,
            1,
            Audio.mixerInterfaceSFX, 128, true, false, false);
        });


        Interpolator("StaticPunch");
        ExecuteFunction(() => { play(); });

        WaitRealtime(0.5f);

        ShowGameView(string.Empty, true);

        ExecuteFunction(() =>
        {

        });

        ExecuteFunction(() =>
        {
            flow.Activate(BlockRestart);

            disconnectLoop.gameObject.AddComponent<AudioFadeIn>().desiredVolume = 0.1f;

            flow.SetGlobalIsDisconnect(true);
        });

        WaitRealtime(1.5f);

        DisplayText(LocalizationAccessHelperExtensions.T("hallOfFameFlowControl.04.WE_CAN_SEE_YOU"), 0.4f);

        WaitRealtime(3.5f);

        ExecuteFunction(() =>
        {
            GunPickup[] objects = FindObjectsOfType<GunPickup>();
            foreach (var obj in objects)
            {
                obj.gameObject.SetActive(false);
            }
        });

        ExecuteFunction(() =>
        {
            disconnectLoop.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 3;

            flow.PlayDisconnectingSound(1);

        });

        // The time scale is set just before the interpolator plays, and the effect is stopped
        // after 5.5 seconds of real time.
        ExecuteFunction(() => Utilities.CameraEffects.CameraEffectsManager.Instance["DisconnectStaticFadeToBlack"].TimeScale = 3.5f);

        Interpolator("DisconnectStaticFadeToBlack");
        WaitRealtime(5.5f);
        ExecuteFunction(() => Utilities.CameraEffects.CameraEffectsManager.Instance["DisconnectStaticFadeToBlack"].Stop());

        Interpolator("StaticPunch");
        WaitRealtime(0.2f);

        ExecuteFunction(() => { });

        ImplementedAction(() => flow.LoadNextLevelWithTunnelsWithoutScramble());
    }

    /// <summary>
    /// Shorthand for the AudioManager singleton used by the audio calls in this class.
    /// </summary>
    private AudioManager Audio
    {
        get
        { return AudioManager.Instance; }
    }

    /// <summary>
    /// Plays the glitch sound that follows each static punch.
    /// </summary>
    void play()
    {
        Audio.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Glitch_0"], null, 1, Audio.mixerInterfaceSFX, 128, true, false, false);
    }

    /// <summary>
    /// Builds a three-phase app: 0.5 seconds showing the text and starting a silent sound, 2
    /// seconds counting the percentage up, and 0.5 seconds holding at 100%. The app is killed when
    /// it finishes.
    /// </summary>
    SHGUIview GetLocationView()
    {
        SHGUIanimationtimeline locationApp = new SHGUIanimationtimeline();
        locationApp.KillOnFinish = true;
        AudioSource establishingLocationProgressSound = null;

        string fetchingString = LocalizationAccessHelperExtensions.T("hallOfFameFlowControl.06.ESTABLISHING_LOCATION");

        // The first text ends in "0% ". Its x position is centered on the label alone and shifted
        // one column left.
        SHGUItext locationTextView = new SHGUItext(
            fetchingString + "0% ",
            SHGUI.current.GetCenterX(fetchingString) - 1,
            SHGUI.current.GetCenterY(),
            'w'
        );

        locationApp
            .NewPhase().EndAfter(0.5f)
                .OnStart(() =>
                {
                    locationApp.AddSubView(locationTextView);
                    establishingLocationProgressSound = Audio.PlayClip(
                         AudioManager.AudioClips["ESTABLISHING_LOCATION"],
                         null,
                         0,
                         Audio.mixerInterfaceSFX, 128, true, true, false);
                });

        locationApp
        .NewPhase()
            .OnUpdate(() =>
            {
                // The "##" format rounds and drops leading zeros. With progress 0.456 the text
                // reads 46%, and with progress 0 the number is empty. The text is re-centered each
                // update because its length changes.
                locationTextView.text = fetchingString + (locationApp.GetProgress() * 100).ToString("##") + "%";
                locationTextView.x = SHGUI.current.GetCenterX(locationTextView.text);
                // The sound rises slightly with progress. At progress 0.5, pitch is 1.005 and
                // volume 0.105.
                establishingLocationProgressSound.pitch = locationApp.GetProgress() * 0.01f + 1;
                establishingLocationProgressSound.volume = locationApp.GetProgress() * 0.01f + 0.1f;
            })
            .OnEnd(() =>
            {
                // The final text is forced to 100% and the progress sound is stopped when the
                // counting phase ends.
                locationTextView.text = fetchingString + 100.ToString("##") + "%";
                locationTextView.x = SHGUI.current.GetCenterX(locationTextView.text);
                establishingLocationProgressSound.Stop();
            })
            .EndAfter(2);

        locationApp
        .NewPhase()
            .OnUpdate(() =>
            {
                // The last phase keeps showing 100%, centered, for 0.5 seconds.
                locationTextView.text = fetchingString + 100.ToString("##") + "%";
                locationTextView.x = SHGUI.current.GetCenterX(locationTextView.text);

            })
            .OnEnd(() =>
            {
                locationTextView.text = fetchingString + 100.ToString("##") + "%";
                locationTextView.x = SHGUI.current.GetCenterX(locationTextView.text);
            })
            .EndAfter(0.5f);

        return locationApp;
    }
}
