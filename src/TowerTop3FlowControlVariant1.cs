/*
 * Plays a tower-top stage. On a first play it hotswitches in from the "TunnelsServerV5" server
 * with a camera effect; on a replay it fades straight in. It then teleports the player, resets
 * player, replay, GUI and time state, and runs two enemy waves followed by a spawner. Start lays
 * the stage out as an ordered series of LevelTimeline calls, with state changes wrapped in
 * ExecuteFunction delegates, while the TowerServer callbacks are assigned directly. Entering the
 * server kills the remaining enemies and switches to the "LevelFlowControlLevel2" flow control,
 * and the last phase ends only when TowerServer reports Entered.
 */
using UnityEngine;

public class TowerTop3FlowControlVariant1 : LevelTimeline
{
	private void Start()
	{
		base.Init();
		base.Interpolator("SegwayIn");
		TextManager.THIS.AllowTextDisplay = true;
		// A CurrentLevelPlayCount of zero selects the first-play path, and the OnEnter handler
		// below sets it back to zero before switching flow controls.
		if (LevelSetup.CurrentLevelPlayCount == 0)
		{
			base.HotswitchIntoServer("TunnelsServerV5", false, 3f, 0.27f, true);
			this.ExecuteFunction(delegate
			{
				Crosshair2D.Instance.SetEnabled(false);
				Utilities.CameraEffects.CameraEffectsManager.Instance["SegwayIn"].Play();
			});
		}
		base.WaitForLevelLoad();
		base.Activate(this.Level1Enemies);
		base.TeleportPlayer(this.TeleportToLevel1);
		base.MakePlayerLookAt(this.PlayerLookatLevel1);
		// Fades in with 0 on a first play, which arrives through the hotswitch, and with 1 on a
		// replay.
		base.StandardFadeIn((LevelSetup.CurrentLevelPlayCount == 0) ? 0f : 1f);
		base.Interpolator("HotSwitchFov");
		this.ExecuteFunction(delegate
		{
			TeleportPower.Instance.DisplayTowerTopConstantNotification = false;
			CommentaryManager.Instance.enabled = false;
			PlayerActions.CURRENT.KillsByJumping = true;
			PlayerActions.CURRENT.LaughsInTheFaceOfDeath = false;
			// Clearing Entered matters because the final phase ends on TowerServer.Entered, and a
			// true value left from an earlier entry would satisfy that condition at once.
			this.TowerServer.Entered = false;
			this.TowerServer.EnteringStarted = false;
			BralarixRecorder.Current.enabled = false;
			SHReplays.SHReplaysManager.Instance.StopRecording(true);
			LevelSetup.CurrentGameKills = 0;
			SHGUI.current.TurnBackgroundOff(true);
			TimeControl.forcedTimeScale = -1f;
			TeleportPower.Instance.RecreateScrambleApp();
			TextManager.THIS.CreateSHGUITextView();
			this.flow.SetHotswitchReady(false, 2f);
			TeleportPower.Instance.DisplayNextReadyNotification = false;
			TeleportPower.Instance.OverlayApp.DrawProgressbar = false;
			// Builds a new LevelInfo from the current one with FlowControl set to this stage's
			// name, then stores it as the current level info.
			LevelSetup.CurrentLevelInfo = new LevelInfo(LevelSetup.CurrentLevelInfo)
			{
				FlowControl = "LevelFlowControlLevel1"
			};
			SHGUI.current.TurnBackgroundOff(false);
			this.flow.ReleasePlayerLookAt();
			BriraroAiManager.CURRENT.TextOnEnemyKill = string.Empty;
			// The outer callback waits twice the teleport cooldown (a cooldown of 3 gives 6
			// seconds), then shows the return text and changes the kill text; the inner one turns
			// the constant tower-top notification back on 1 second after that.
			global::Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.Enqueue(delegate
			{
				TextManager.DisplayQuick("TowerTop3FlowControlVariant1.02.RETURN_TO_THE_CORE".T(), 1f);
				BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant1.03.IT_S_USELESS".T();
				global::Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.Enqueue(delegate
				{
					TeleportPower.Instance.DisplayTowerTopConstantNotification = true;
				}, 1f, true);
			}, TeleportPower.Instance.cooldownTime * 2f, false);
			BriraroAiManager.CURRENT.ClearSpawnersList();
		});
		base.WaitRealtime(0.25f);
		// Only a first play runs the FOV interpolator a second time.
		if (LevelSetup.CurrentLevelPlayCount == 0)
		{
			base.Interpolator("HotSwitchFov");
		}
		this.ExecuteFunction(delegate
		{
			Crosshair2D.Instance.CancelDisableHard();
			CameraManager.Instance.BlacknessCamera.enabled = false;
			this.TowerServer.Enterable = true;
			TeleportPower.Instance.OverlayApp.DrawProgressbar = true;
			Utilities.CameraEffects.CameraEffectsManager.Instance["BlackMenuIn"].Play(Utilities.CameraEffects.PlayMode.Reversed);
		});
		this.TowerServer.OnEnteringStarted = delegate
		{
			TeleportPower.Instance.OverlayApp.DrawProgressbar = false;
			BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant1.04.".T();
			Crosshair2D.Instance.SetEnabled(false);
			TextManager.THIS.AllowTextDisplay = false;
		};
		this.TowerServer.OnEnter = delegate
		{
			HandManager.THIS.Throw();
			LevelSetup.CurrentLevelPlayCount = 0;
			this.Spawner.SetActive(false);
			BriraroAiManager.CURRENT.KillAllEnemies();
			BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant1.04.".T();
			LevelSetup.Instance.SwitchToFlowControl("LevelFlowControlLevel2");
		};
		base.WaitRealtime(0.25f);
		base.DisplayText("TowerTop3FlowControlVariant1.06.KILL_THE_HACKERS".T(), 0.4f, false);
		base.WaitRealtime(0.5f);
		this.ExecuteFunction(delegate
		{
		});
		// SecondWave spawns once fewer than 2 enemies remain, and the Spawner is activated once
		// fewer than 2 remain again.
		base.EnemyCountBelowWithSpawners(2);
		base.SpawnEnemy(this.SecondWave);
		base.Wait(0.5f);
		base.EnemyCountBelowWithSpawners(2);
		base.Activate(this.Spawner);
		base.WaitRealtime(2f);
		// Final phase, which ends once TowerServer.Entered is true.
		base.NewPhase().EndCondition(() => this.TowerServer.Entered);
		base.Wait(1000f);
	}

	public GameObject Spawner;

	public GameObject TeleportToLevel1;

	public GameObject PlayerLookatLevel1;

	public GameObject Level1Enemies;

	public GameObject SecondWave;

	public HotswitchableObject TowerServer;

	public GameObject AutoHotswitchCamera;

	public GameObject AutoHotswitchEnemyTarget;

	public MonitorScreenController monitor;

	public Texture2D monitorTextureAfterHotswitch;
}
