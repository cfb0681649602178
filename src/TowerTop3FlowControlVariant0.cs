/*
 * Sets up a tower-top hotswitch challenge. An early step turns off commentary, recording and
 * replay capture, sets the text shown when an enemy is killed, and installs callbacks on
 * TowerServer before making it enterable. Once the player reaches the CanHotswitch trigger,
 * enemies spawn, the hotswitch is readied, and a phase waits until the server reports Entered. On
 * entering, the OnEnter callback throws the held item, kills every enemy, deactivates the spawner,
 * and switches to the "LevelFlowControlLevel1" flow control with the play count reset to 0.
 */
using SHReplays;
using UnityEngine;
using NodeCanvas.Framework;
using Assets.Scripts.Utilities;

public class TowerTop3FlowControlVariant0 : LevelTimeline
{
    public GameObject TeleportTarget0;
    public GameObject LookAtLevel0;
    public HotswitchableObject TowerServer;
    public Transform GoToPoint;
    public GameObject Spawner;
    public GameObject EnemyMan;
    public GameObject CanHotswitch;

    void Start()
    {
        Init();
        WaitForLevelLoad();
        TeleportPlayer(TeleportTarget0);
        MakePlayerLookAt(LookAtLevel0);
        StandardFadeIn(1f);

        ExecuteFunction(() =>
        {
            CommentaryManager.Instance.enabled = false;
            BriraroAiManager.CURRENT.TextOnEnemyKill = LocalizationAccessHelperExtensions.T("TowerTop3FlowControlVariant0.01.DON_T_KILL_THEM");
            BralarixRecorder.Current.enabled = false;
            SHReplaysManager.Instance.StopRecording(true);
            TeleportPower.Instance.DisplayTowerTopConstantNotification = false;
            // While the entry is in progress, the progress bar, crosshair and text display are
            // hidden.
            TowerServer.OnEnteringStarted = () =>
            {
                TeleportPower.Instance.OverlayApp.DrawProgressbar = false;
                BriraroAiManager.CURRENT.TextOnEnemyKill = LocalizationAccessHelperExtensions.T("TowerTop3FlowControlVariant0.03.");
                Crosshair2D.Instance.SetEnabled(false);
                TextManager.THIS.AllowTextDisplay = false;
            };
            TowerServer.OnEnter = () =>
            {
                HandManager.THIS.Throw();
                BriraroAiManager.CURRENT.TextOnEnemyKill = LocalizationAccessHelperExtensions.T("TowerTop3FlowControlVariant0.03.");
                BriraroAiManager.CURRENT.KillAllEnemies();
                Spawner.SetActive(false);
                LevelSetup.Instance.SwitchToFlowControl("LevelFlowControlLevel1");
                LevelSetup.CurrentLevelPlayCount = 0;
            };
        });

        // Enterable is set in a later step than the callbacks, so the handlers are in place before
        // the server can be entered.
        ExecuteFunction(() =>
        {
            TowerServer.Enterable = true;
        });

        ExecuteFunction(() =>
        {
        });

        WaitUntilPlayerEntersTrigger(CanHotswitch);
        DisplayText(LocalizationAccessHelperExtensions.T("TowerTop3FlowControlVariant0.01.TAKE_IT_OVER"), 0.4f);
        SpawnEnemy(EnemyMan);
        Activate(Spawner);
        ExecuteFunction(() =>
        {
            flow.SetHotswitchReady(true, 1f);
            BriraroAiManager.CURRENT.TextOnEnemyKill = LocalizationAccessHelperExtensions.T("TowerTop3FlowControlVariant0.02.DON_T_KILL_THEM");
            // The tower-top notification, turned off in the setup step, is turned back on 1.2 s
            // later.
            DelayedInvokeMarshal.Instance.Enqueue(() =>
            {
                TeleportPower.Instance.DisplayTowerTopConstantNotification = true;
            }, 1.2f, true);
        });

        // This phase ends once TowerServer.Entered is true; the local variable is only the
        // constant it is compared with.
        NewPhase().EndCondition(() =>
        {
            bool hotswitchQueued = true;
            return TowerServer.Entered == hotswitchQueued;
        });

        ExecuteFunction(() =>
        {
        });

        // A long trailing wait; the move onward is made by the SwitchToFlowControl call in
        // OnEnter, not by a later step here.
        Wait(1000f);
    }
}
