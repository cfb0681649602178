/*
 * Plays the third tower-top stage. On a first play it hotswitches in from "TunnelsServerV5"; it
 * then teleports the player, spawns EnemiesA, fades in, and resets player, replay, GUI and time
 * state. EnemiesB and the Spawner follow as the enemy count drops below 3, and the server is made
 * Enterable. Entering it kills the remaining enemies and switches to "LevelFlowControlLevel4", and
 * the last phase ends only once TowerServer.Entered is true.
 */
using UnityEngine;

public class TowerTop3FlowControlVariant3 : LevelTimeline
{
	private void Start()
	{
		base.Init();
		TextManager.THIS.AllowTextDisplay = true;
		if (LevelSetup.CurrentLevelPlayCount == 0)
		{
			base.HotswitchIntoServer("TunnelsServerV5", false, 3f, 0.83f, false);
			this.ExecuteFunction(delegate
			{
				Crosshair2D.Instance.SetEnabled(false);
			});
		}
		base.WaitForLevelLoad();
		base.Activate(this.LogicLevel3);
		base.TeleportPlayer(this.TeleportToLevel3);
		base.MakePlayerLookAt(this.PlayerLookatLevel3);
		base.SpawnEnemy(this.EnemiesA);
		base.Timeshift(0.55f, 1f);
		base.WaitRealtime(1f);
		// Fades in with 0 on a first play and with 1 on a replay.
		base.StandardFadeIn((LevelSetup.CurrentLevelPlayCount == 0) ? 0f : 1f);
		base.Interpolator("HotSwitchFov");
		BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant3.02.".T();
		this.ExecuteFunction(delegate
		{
			TeleportPower.Instance.DisplayTowerTopConstantNotification = false;
			CommentaryManager.Instance.enabled = false;
			PlayerActions.CURRENT.KillsByJumping = true;
			PlayerActions.CURRENT.LaughsInTheFaceOfDeath = false;
			// Entered must start false, because the final phase ends as soon as it reads true.
			this.TowerServer.Entered = false;
			this.TowerServer.EnteringStarted = false;
			TeleportPower.Instance.RecreateScrambleApp();
			TextManager.THIS.CreateSHGUITextView();
			BralarixRecorder.Current.enabled = false;
			SHReplays.SHReplaysManager.Instance.StopRecording(true);
			this.flow.SetHotswitchReady(false, 6f);
			TeleportPower.Instance.DisplayNextReadyNotification = false;
			TeleportPower.Instance.OverlayApp.DrawProgressbar = false;
			LevelSetup.CurrentGameKills = 0;
			TimeControl.forcedTimeScale = -1f;
			SHGUI.current.TurnBackgroundOff(false);
			this.flow.ReleasePlayerLookAt();
			// Builds a new LevelInfo from the current one with FlowControl set to
			// "LevelFlowControlLevel3", then stores it as the current level info.
			LevelSetup.CurrentLevelInfo = new LevelInfo(LevelSetup.CurrentLevelInfo)
			{
				FlowControl = "LevelFlowControlLevel3"
			};
			// Fires after six times the teleport cooldown (a cooldown of 2 gives 12 seconds). It
			// then shows the text and swaps the kill text, and after a further second it
			// re-enables the constant notification.
			global::Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.Enqueue(delegate
			{
				TextManager.DisplayQuick("TowerTop3FlowControlVariant3.03.ONE_MORE_TIME".T(), 1f);
				BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant3.04.RETURN_TO_MAINFRAME".T();
				global::Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.Enqueue(delegate
				{
					TeleportPower.Instance.DisplayTowerTopConstantNotification = true;
				}, 1f, true);
			}, TeleportPower.Instance.cooldownTime * 6f, false);
			BriraroAiManager.CURRENT.ClearSpawnersList();
		});
		base.WaitRealtime(0.25f);
		if (LevelSetup.CurrentLevelPlayCount == 0)
		{
			base.Interpolator("HotSwitchFov");
		}
		this.TowerServer.OnEnteringStarted = delegate
		{
			TeleportPower.Instance.OverlayApp.DrawProgressbar = false;
			BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant3.02.".T();
			Crosshair2D.Instance.SetEnabled(false);
			TextManager.THIS.AllowTextDisplay = false;
		};
		this.TowerServer.OnEnter = delegate
		{
			HandManager.THIS.Throw();
			this.Spawner.SetActive(false);
			LevelSetup.CurrentLevelPlayCount = 0;
			BriraroAiManager.CURRENT.KillAllEnemies();
			BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant3.02.".T();
			LevelSetup.Instance.SwitchToFlowControl("LevelFlowControlLevel4");
		};
		this.ExecuteFunction(delegate
		{
			this.TowerServer.Enterable = true;
			TeleportPower.Instance.OverlayApp.DrawProgressbar = true;
			Crosshair2D.Instance.CancelDisableHard();
			CameraManager.Instance.BlacknessCamera.enabled = false;
		});
		// EnemiesB spawns once fewer than 3 enemies remain, and the Spawner activates when the
		// count falls below 3 again.
		base.EnemyCountBelowWithSpawners(3);
		base.SpawnEnemy(this.EnemiesB);
		base.EnemyCountBelowWithSpawners(3);
		base.Activate(this.Spawner);
		this.ExecuteFunction(delegate
		{
			this.TowerServer.Enterable = true;
		});
		// Final phase, which ends once TowerServer.Entered is true.
		base.NewPhase().EndCondition(() => this.TowerServer.Entered);
		base.Wait(1000f);
	}

	public GameObject Spawner;

	public GameObject TeleportToLevel3;

	public GameObject PlayerLookatLevel3;

	public GameObject LogicLevel3;

	public HotswitchableObject TowerServer;

	public GameObject AutoHotswitchCamera;

	public GameObject AutoHotswitchEnemyTarget;

	public GameObject EnemiesA;

	public GameObject EnemiesB;
}
