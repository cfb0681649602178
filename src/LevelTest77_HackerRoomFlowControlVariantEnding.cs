/*
 * Plays the hacker-room ending: Start queues timeline steps that run in order, starting with a
 * teleport to the hacker room, lighting and monitor changes, and a pistol whose shots and throws
 * are gated. The player may only fire at an enemy's weak point. Once the weapon is no longer ready
 * and no enemies or spawners remain, it runs camera effects, audio fades and a mind-copy app, then
 * sets forcedTimeScale to -1. It then locks the weapon, fades to black, records the story as
 * finished and launches the credits level. Lambdas passed to ExecuteFunction run only when the
 * timeline reaches them, so fields they assign, such as disconnectLoop, exist only from that step
 * on.
 */
using System;
using UnityEngine;

public class LevelTest77_HackerRoomFlowControlVariantEnding : LevelTimeline
{
    public Transform teleportToHackerEnd;

    public GameObject directionalLightsHacker;
    public GameObject directionalLightsDog;
    public Light directionalLightHackerLight;

    public GameObject HackerTextTriggers;

    public GameObject HackerEndTexts;

    public GameObject JakisTrigger;

    public GameObject TeleportTrigger1;
    public GameObject TeleportTrigger2;
    public GameObject TeleportTrigger3;

    public GameObject PokojHakera;
    public GameObject PistolGun;

    public GameObject TeleportTo1;
    public GameObject TeleportTo2;
    public GameObject TeleportTo3;

    public GameObject PlaneSamolot;

    public GameObject NoEscapeHacker;

    public AudioSource HackerSound;

    public MonitorScreenDistributorSwitcher MonitorSwitcher;
    public LayerMask EnemyVisibilityLayerMask;
    public Transform lookAtHackerEnd;

    HackerFlowControl hackerflow;

    AudioSource disconnectLoop;

    AudioFadeIn fadeofdisconnectLoop;



    // Use this for initialization
    void Start()
    {

        Init();

        // The HackerFlowControl must sit on this same GameObject: later,
        // ExecuteFunction(hackerflow.OnDisconnectYourself) binds the delegate while Start is still
        // queuing steps, so a null here throws at that point.
        hackerflow = gameObject.GetComponent<HackerFlowControl>();

        flow.SetSuperHotOverridePhrases(LocalizationAccessHelperExtensions.T("LevelTest77_HackerRoomFlowControlVariantEnding.01.V_HAND_V_OVER_V_CONTROL"), 10f);

        WaitForLevelLoad();

        //Teleport do Hackera
        Activate(directionalLightsHacker);

        Deactivate(directionalLightsDog);

        TeleportPlayer(teleportToHackerEnd.gameObject);


        ExecuteFunction(() =>
        {

            MonitorSwitcher.SwitchDistributor("CameraFeed", 0f, false);


            HackerSound.clip = AudioManager.AudioClips["HackerEndingLoop"];

        });


        Deactivate(HackerTextTriggers);



        MakePlayerLookAt(lookAtHackerEnd.gameObject);


        ExecuteFunction(() =>
        {

            CommentaryManager.Instance.enabled = false;

        });

        ExecuteFunction(() =>
        {
            flow.GiveWeaponToPlayer(PistolGun);

            // Throwing is always refused; while any enemy or spawner remains, the refusal also
            // flashes a short text for 0.4 seconds.
            HandManager.THIS.AdditionalThrowingCheck = new System.Func<bool>(() =>
            {
                if (BriraroAiManager.CURRENT.GetEnemyCountWithSpawners() != 0)
                {
                    TextManager.DisplayQuick(LocalizationAccessHelperExtensions.T("LevelTest77_HackerRoomFlowControlVariantEnding.01.KEEP_IT"), 0.4f);
                }

                return false;
            });

            // Shooting is refused by default and allowed only for a ray that hits a weak point;
            // each refusal shows a hint only while enemies or spawners remain.
            HandManager.THIS.weapon.AdditionalShootingCheck = new System.Func<bool>(() =>
            {
                //disable shooting

                //actually, allow shooting if it's weakpoint
                RaycastHit hit;
                // The ray from the crosshair ignores triggers and hits only layers in
                // EnemyVisibilityLayerMask. On a miss, hit keeps its default value, so
                // hit.collider is null and the final branch shows the plain refusal.
                Physics.Raycast(CameraManager.Instance.GetCrosshairRay(), out hit, float.MaxValue, EnemyVisibilityLayerMask.value,
                    QueryTriggerInteraction.Ignore);

                if (hit.collider != null && hit.collider.gameObject.layer == LayerMask.NameToLayer("Enemies"))
                {
                    // A body part whose mesh cutter has PartId 0 counts as the weak point. A hit
                    // on any other part of an enemy gives the aim-for-the-head hint instead.
                    if (hit.collider.GetComponent<BriraroAiBodyPart>() != null
                    && hit.collider.GetComponent<BriraroAiBodyPart>().BodyPartMeshCutter.PartId == 0)
                    {
                        return true;

                    }
                    else
                    {
                        if (BriraroAiManager.CURRENT.GetEnemyCountWithSpawners() != 0)
                        {
                            TextManager.DisplayQuick(LocalizationAccessHelperExtensions.T("LevelTest77_HackerRoomFlowControlVariantEnding.02.AIM_FOR_THE_HEAD"), 1f);
                        }

                    }
                }
                else
                {
                    if (BriraroAiManager.CURRENT.GetEnemyCountWithSpawners() != 0)
                    {
                        TextManager.DisplayQuick(LocalizationAccessHelperExtensions.T("LevelTest77_HackerRoomFlowControlVariantEnding.03.NO"), 0.4f);
                    }

                }

                return false;
            });

        });

        Timeshift(0.3f, 1);

        WaitRealtime(0.3f);

        StandardFadeIn(1);

        WaitRealtime(0.85f);

        DisplayText(LocalizationAccessHelperExtensions.T("LevelTest77_HackerRoomFlowControlVariantEnding.04.SET_YOURSELF_FREE"), 1.76f);

        Activate(NoEscapeHacker);

        Activate(PlaneSamolot);

        ExecuteFunction(() =>
        {

            directionalLightHackerLight.intensity = 15f;

        });

        ExecuteFunction(hackerflow.OnDisconnectYourself);

        // Holds the timeline until isWeaponReady reports false, so the ending waits on the
        // player's weapon rather than on a timer.
        NewPhase().EndCondition(() =>
        {
            return !HandManager.THIS.weapon.isWeaponReady();

        });



        Timeshift(0.3f, 0.25f);



        // Below 1 means zero enemies left, with spawners counted, before the ending effects begin.
        EnemyCountBelowWithSpawners(1);

        ExecuteFunction(() =>
        {

            flow.TurnCrosshairOff();

        });

        WaitRealtime(0.5f);

        ExecuteFunction(() =>
        {

            AudioManager.Instance.AudioFadeOutBGFader();

        });


        //PLAY ENDING

        ExecuteFunction(() => Utilities.CameraEffects.CameraEffectsManager.Instance["PersistentPulsowanie"].Reset());

        ExecuteFunction(
                     () => Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].
                     Play(Utilities.CameraEffects.PlayMode.Reversed));

        ExecuteFunction(() =>
        {
            AudioManager.Instance.PlayClip(AudioManager.AudioClips["HackerAfterKillApp"],
                    null,
                    0.4f,
                    AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);

            AudioManager.Instance.AudioFadeOutSubmasterChannel();
        });

        RunSHApp("APPmindcopyMindBlown", true, true);


        ExecuteFunction(() =>
        {

            // The loop starts at volume 0, and the added AudioFadeIn raises it to 0.5 over 5
            // seconds; the fields keep the source and its fader reachable after this step.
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

        ExecuteFunction(() => Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].Play());

        WaitRealtime(0.1f);

        ExecuteFunction(() =>
        {
            flow.TurnCrosshairOff();
        });

        ExecuteFunction(() =>
        {

            TimeControl.forcedTimeScale = -1;

        });

        ExecuteFunction(() =>
        {
            MonitorSwitcher.SwitchDistributor("GuruMeditation", 4f, true);

        });

        Wait(0.5f);

        WaitRealtime(1);



        ExecuteFunction(() =>
        {
            flow.ThrowWeaponOnLevelEnding = false;
        });

        ExecuteFunction(() =>
        {
            // Both checks are replaced with lambdas that always refuse and never show text, so the
            // player can neither shoot nor throw during the ending.
            HandManager.THIS.AdditionalThrowingCheck = new System.Func<bool>(() => { return false; });
            HandManager.THIS.weapon.AdditionalShootingCheck = new System.Func<bool>(() => { return false; });


        });

        Interpolator("PlayerDeathGameEnding");

        ExecuteFunction(() =>
        {
            AudioManager.Instance.FindObjectAndFade("audio: CyberDevil", 2.0f, 0f, true, true);
            AudioManager.Instance.FindObjectAndFade("audio: DisconnectLooping", 10f, 0f, true, true);


        });

        ImplementedAction(() => flow.SuperHotSuperHotEndingClickThrough(6));

        //FADE TO BLACK
        Interpolator("FadeToBlack");

        WaitRealtime(1f);

        ExecuteFunction(() =>
        {
            // The story flag is saved before the credits level is looked up and launched.
            SaveManager.Instance.SetValue("storyFinished", true);

            var lvl = LevelSetup.GetLevelInfoBySceneFileName("_SEGWAYSTUBCredits", -1);
            lvl.interapp = "INTERnone";
            // The background fader and the submaster channel were faded out earlier in this
            // sequence, so both are faded back in before the credits level starts.
            AudioManager.Instance.AudioFadeIntBGFader();
            AudioManager.Instance.AudioFadeInSubmasterChannel();

            SHGUI.current.LaunchLevelViaApp(lvl, 1f);
        });
    }



}
