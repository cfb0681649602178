/*
 * Runs an alley fight that turns into a forced disconnect. After a fade-in and text, the animated
 * track fades out, a nav mesh obstacle is activated, two enemy waves spawn in turn, and
 * KillemAllEnding runs. Then the script blocks restart, hides gun pickups, swaps emissive
 * materials for Concrete, and fades a looping disconnect sound in and out around a disconnect
 * prompt and static effects. It ends with a temporary SHGUI view and a tunnel level load.
 */
using System;
using System.Linq;
using UnityEngine;
using NodeCanvas.Framework;
using Utilities.CameraEffects;

public class TirAlleyFlowControl : LevelTimeline
{
    public GameObject EnemiesToSpawn;
    public GameObject EnemiesToSpawn2;
    public GameObject BlockRestart;
    public Material Concrete;
    public GameObject navMeshObstacle;
    
    /// <summary>
    /// Set by the step that starts the loop; every later step that uses it relies on that step
    /// having run first.
    /// </summary>
    private AudioSource disconnectLoop;
    private AudioFadeIn fadeofdisconnectLoop;

	void Start ()
    {
        Init();
        Timeshift(duration:1f, amount:0.1f);
        WaitRealtime(0.1f);
        StandardFadeIn(1);
        DisplayText(LocalizationAccessHelperExtensions.T("TirAlleyFlowControl.01.WRONG_TURN"), 0.4f);
        Wait(2.2f);
       ExecuteFunction(() =>
       {
            flow.FadeOutAudioAndLeave(@"AnimatedTrack", 0.4f);
        });
        Wait(0.5f);
        Activate(navMeshObstacle);
        SpawnEnemy(EnemiesToSpawn);
        Wait(0.1f);
        EnemyCountBelow(1);
        // The second wave follows the EnemyCountBelow(1) step instead of spawning with the first.
        SpawnEnemy(EnemiesToSpawn2);
        KillemAllEnding();

        ExecuteFunction(() =>
        {
            flow.EndPlayingReplay();
            flow.Activate(BlockRestart);
        });

        Interpolator("StaticPunch");

        ExecuteFunction(() =>
        {
            foreach (var gunPickup in FindObjectsOfType<GunPickup>())
            {
                gunPickup.gameObject.SetActive(false);
            }
        });

        ExecuteFunction(() =>
        {
            foreach (var renderer in FindObjectsOfType<Renderer>())
            {
                // Only materials whose names start with the longer "…2 nofog" prefix count here;
                // all slots of a matching renderer are replaced, and the array is assigned back
                // because Renderer.materials returns a copy.
                if (renderer.materials.Any(m => m.name.StartsWith("numat white emission power 2 nofog")))
                {
                    var materials = renderer.materials;
                    for (int i = 0; i < materials.Length; i++)
                    {
                        materials[i] = Concrete;
                    }
                    renderer.materials = materials;
                }
            }
        });

        ExecuteFunction(() =>
        {
            flow.AudioFadeOutSubmasterChannel(0.5f);
            // The loop starts at volume 0, and its AudioFadeIn raises it to 0.5 over 5 s; the 7 s
            // real-time wait after this step covers that fade.
            disconnectLoop = AudioManager.Instance.PlayClip(AudioManager.AudioClips["DisconnectLooping"], null, 0f, AudioManager.Instance.mixerInterfaceSFX, 128, true, true);
            disconnectLoop.gameObject.AddComponent<AudioFadeIn>();
            fadeofdisconnectLoop = disconnectLoop.gameObject.GetComponent<AudioFadeIn>();
            fadeofdisconnectLoop.desiredVolume = 0.5f;
            fadeofdisconnectLoop.fadeinTime = 5f;
        });

        WaitRealtime(7f);

        Interpolator("StaticPunch");

        ExecuteFunction(() =>
        {
            flow.PlayAudioClip(AudioManager.AudioClips[@"Sounds/Source/R_Glitch_0"], null, AudioManager.Instance.mixerInterfaceSFX);
        });

        WaitRealtime(0.2f);

        ExecuteFunction(() =>
        {
            // The loop fades out over 1 s before the disconnect prompt; after the prompt it fades
            // back in over 0.5 s, and later it is faded out over 3 s and destroyed.
            disconnectLoop.gameObject.AddComponent<AudioFadeOut>().fadeoutTime = 1f;
        });

        DisconnectPrompter(LocalizationAccessHelperExtensions.T("TirAlleyFlowControl.01.UNAUTHORIZED_ACCESS"));

        ExecuteFunction(() =>
        {
            flow.PlayAudioClip(AudioManager.AudioClips[@"Sounds/Source/R_Glitch_0"], null, AudioManager.Instance.mixerInterfaceSFX);
        });

        Interpolator("StaticPunch");

        ExecuteFunction(() =>
        {
            disconnectLoop.gameObject.AddComponent<AudioFadeIn>().fadeinTime = 0.5f;
        });

        WaitRealtime(1.5f);

        WaitRealtime(2f);

        ExecuteFunction(() =>
        {
            disconnectLoop.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 3f;
            flow.PlayDisconnectingSound(mode: 1);
        });

        Interpolator("DisconnectStaticFadeToBlack");

        WaitRealtime(8.5f);

        ExecuteFunction(() =>
        {
            CameraEffectsManager.Instance["DisconnectStaticFadeToBlack"].Stop();
        });

        Interpolator("StaticPunch");
        WaitRealtime(0.2f);

        ExecuteFunction(() =>
        {
        });

        Interpolator("StaticPunch");
        WaitRealtime(0.2f);

        // A temporary SHGUI view with a 0.1 argument and no cursor drawing, run just before the
        // level load.
        SHGUItempview view = new SHGUItempview(0.1f);
        view.allowCursorDraw = false;
        RunSHApp(view);

        ImplementedAction(() =>
        {
            return flow.LoadNextLevelWithTunnelsWithoutScramble();
        });
    }
}
