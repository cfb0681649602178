/*
 * Runs the hacker-room variant of the level as a queued timeline. The player is teleported in,
 * shown intro chat and text, and, on entering the monitor trigger, watches through a security
 * camera. That view ends on a trigger, a timeout or a camera update result. Further triggers add
 * static, brighten the light and start looping disconnect messages. These loop until the hacker
 * enemy is stunned, after which player actions are blocked, death and fade effects play and the
 * next level loads. HackerFlowControl callbacks mark the camera, disconnect and self-hit moments.
 */
using UnityEngine;

public class LevelTest77_HackerRoomFlowControlVariantH4x0rR00m : LevelTimeline
{
    //-------------------------------------------------------
    // HACKER ROOM
    //-------------------------------------------------------
    public GameObject DirLightsHacker;
    public GameObject DirLightsDog;

    public GameObject HackerTextTriggers;
    public GameObject TeleportToHacker;
    public GameObject LookAtOrigins3;

    public GameObject PlaneSamolotHacker;
    public GameObject NoEscapeCube;

    public GameObject SecurityCamera;
    public HackerCameraObjectTransformer SecurityCameraTransformer;
    public GameObject TriggerMonitor;
    public GameObject TriggerSecurityCamOff;
    public GameObject TriggerPersistentStatic;
    public GameObject TriggerPokojHackera;
    public GameObject TriggerIntensifyLight;
    public GameObject TriggerRoomView1;
    public GameObject TriggerRoomView2;
    public GameObject TriggerRoomView3;

    public HackerFlowControl hackerFlow;
    public Light HackerDirectionalLight;
    public BriraroAiBody HackerEnemyBody;

    //-------------------------------------------------------

    void Start()
    {
        Init();
        // Overwrites any value set in the inspector. It must run before the method-group steps
        // below, which bind hackerFlow while Start is still queuing.
        hackerFlow = GetComponent<HackerFlowControl>();

        WaitForLevelLoad();

        //-----------------------------
        // HACKER ROOM
        // RUN PROGRAM
        //-----------------------------
        Activate(DirLightsHacker);
        Deactivate(DirLightsDog);

        Activate(HackerTextTriggers);
        TeleportPlayer(TeleportToHacker);

        WaitRealtime(0.1f);

        ChatIntro(LocalizationAccessHelperExtensions.T("LevelTest77_HackerRoomFlowControlVariantH4x0rR00m.01.YOU_DIDN_T_KEEP_YOUR_WORD"), false, 62);

        ExecuteFunction(() =>
        {
            flow.AudioFadeInSubmasterChannel(0.5f);
        });

        Interpolator("HotswitchRealtime");
        Interpolator("HotswitchRealtime");

        MakePlayerLookAt(LookAtOrigins3);

        WaitRealtime(1.0f);

        DisplayText(LocalizationAccessHelperExtensions.T("LevelTest77_HackerRoomFlowControlVariantH4x0rR00m.01.PAY_YOURSELF_A_VISIT"), 3f);

        WaitRealtime(0.5f);

        //-----------------------------

        WaitUntilPlayerEntersTrigger(TriggerMonitor);
        Interpolator("StaticPunch");

        WaitRealtime(0.25f);

        //-----------------------------
        // HACKER STUFF
        // CAMERA APP
        //-----------------------------
        ExecuteFunction(hackerFlow.OnSecurityCameraStart);
        Interpolator("PersistentPulsowanie");

        Activate(SecurityCamera);

        ExecuteFunction(() =>
        {
            // The player's view moves to the Camera on SecurityCamera, and the crosshair is hidden
            // for as long as that view lasts.
            CameraManager.Instance.SetCamera(SecurityCamera.GetComponent<Camera>(), true);
            CameraManager.Instance.PrepareFakePlayersCamera();
            Crosshair2D.Instance.SetEnabled(false);
        });

        // The checker is created only in the phase's OnStart, so the end condition depends on
        // OnStart having run first.
        LevelTimelineTriggerChecker triggerChecker = null;
        LevelPhase securityCamPhase = NewPhase();
        // The phase ends on the first of three cases: the player enters TriggerSecurityCamOff, 3.6
        // seconds pass, or UpdateSecurityCamera(5) returns Success. Because of short-circuiting,
        // the camera update is only called while the first two are false.
        securityCamPhase
            .Name("UpdatingCam")
            .SetDuration(3.6f)
            .OnStart(() =>
            {
                triggerChecker = TriggerSecurityCamOff.AddComponent<LevelTimelineTriggerChecker>();
                triggerChecker.WatchedTag = "Player";
            })
            .EndCondition(() => triggerChecker.ObjectHasEntered || securityCamPhase.GetProgress() >= 1 || SecurityCameraTransformer.UpdateSecurityCamera(5) == NodeCanvas.Status.Success);

        Interpolator("StaticPunch");
        Deactivate(SecurityCamera);

        ExecuteFunction(() =>
        {
            // Undoes the camera swap above so the player's own view and crosshair return.
            CameraManager.Instance.ReturnToStandardCamera();
            Crosshair2D.Instance.SetEnabled(true);
        });

        ExecuteFunction(() =>
        {
            // The pulsing effect started with the camera app is stopped and reset before
            // hackerFlow is told the camera view ended.
            Utilities.CameraEffects.CameraEffectsManager.Instance["PersistentPulsowanie"].Stop();
            Utilities.CameraEffects.CameraEffectsManager.Instance["PersistentPulsowanie"].Reset();
            hackerFlow.OnSecurityCameraEnd();
        });


        // LEVEL ENDING STUFF
        //-----------------------------
        // HACKER STUFF
        // PERSISTENT STATIC
        WaitUntilPlayerEntersTrigger(TriggerPersistentStatic);
        Interpolator("PersistentStatic");

        // HACKER STUFF
        // DIRECTIONALLIGHT
        WaitUntilPlayerEntersTrigger(TriggerIntensifyLight);
        ExecuteFunction(() =>
        {
            HackerDirectionalLight.intensity = 15;
        });
        WaitUntilPlayerEntersTrigger(TriggerPokojHackera);
        //-----------------------------
        // TELEPOERT
        //-----------------------------

        Activate(PlaneSamolotHacker);
        Activate(NoEscapeCube);
        ExecuteFunction(hackerFlow.OnDisconnectYourself);

        Interpolator("StaticPunch");
        WaitRealtime(0.3f);

        DisplayText(LocalizationAccessHelperExtensions.T("LevelTest77_HackerRoomFlowControlVariantH4x0rR00m.03.DISCONNECT"), 1f);
        WaitRealtime(0.1f);

        ExecuteFunction(() =>
        {
            hackerFlow.LoopDisconnectMessages(true);
        });

        // Disconnect messages keep looping until the hacker enemy has been stunned at least once.
        NewPhase().EndCondition(() =>
        {
            return HackerEnemyBody.HasEverBeenStunned;
        });

        ExecuteFunction(() =>
        {
            hackerFlow.LoopDisconnectMessages(false);
        });

        //END LEVEL
        BlockPlayerActions(true);

        // Actions are blocked just before this callback, so the player cannot act during the
        // ending effects.
        ExecuteFunction(hackerFlow.OnHittingYourself);

        Interpolator("PlayerDeathBetaEnding");
        ExecuteFunction(() =>
        {
            flow.TurnCrosshairOff();
            Crosshair2D.Instance.DisableHard();
        });



        // Together these wait 9 seconds of real time before the fade-to-black interpolator is
        // stopped and reset.
        WaitRealtime(2);
        WaitRealtime(7);
        StopAndResetInterpolator("FadeToBlack");


        ExecuteFunction(() =>
        {
            flow.LoadNextLevelWithTunnelsWithoutScramble();
        });
    }
}
