/*
 * Plays the second tower-top stage. On a first play it hotswitches in from "TunnelsServerV5"; it
 * then teleports the player, spawns EnemiesA, fades in, and resets player, replay, GUI and time
 * state. EnemiesB and then the Spawner follow as the enemy count drops, and the server is made
 * Enterable. Entering it kills the remaining enemies and switches to "LevelFlowControlLevel3". The
 * last phase ends only when TowerServer.Entered is true.
 */
using UnityEngine;

public class TowerTop3FlowControlVariant2 : LevelTimeline
{
	private void Start()
	{
		base.Init();
		TextManager.THIS.AllowTextDisplay = true;
		if (LevelSetup.CurrentLevelPlayCount == 0)
		{
			base.HotswitchIntoServer("TunnelsServerV5", false, 3f, 0.59f, false);
			this.ExecuteFunction(delegate
			{
				Crosshair2D.Instance.SetEnabled(false);
			});
		}
		base.WaitForLevelLoad();
		base.Activate(this.LogicLevel2);
		base.TeleportPlayer(this.TeleportToLevel2);
		base.MakePlayerLookAt(this.PlayerLookatLevel2);
		base.SpawnEnemy(this.EnemiesA);
		base.Timeshift(0.55f, 1f);
		base.WaitRealtime(1f);
		base.StandardFadeIn((LevelSetup.CurrentLevelPlayCount == 0) ? 0f : 1f);
		base.Interpolator("HotSwitchFov");
		// This kill text is set directly in Start, not inside an ExecuteFunction delegate like the
		// surrounding state changes.
		BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant2.02.".T();
		this.ExecuteFunction(delegate
		{
			TeleportPower.Instance.DisplayTowerTopConstantNotification = false;
			CommentaryManager.Instance.enabled = false;
			PlayerActions.CURRENT.KillsByJumping = true;
			PlayerActions.CURRENT.LaughsInTheFaceOfDeath = false;
			// Cleared so the final phase, which waits on Entered, starts from false.
			this.TowerServer.Entered = false;
			this.TowerServer.EnteringStarted = false;
			TeleportPower.Instance.RecreateScrambleApp();
			TextManager.THIS.CreateSHGUITextView();
			BralarixRecorder.Current.enabled = false;
			SHReplays.SHReplaysManager.Instance.StopRecording(true);
			this.flow.SetHotswitchReady(false, 5f);
			TeleportPower.Instance.DisplayNextReadyNotification = false;
			TeleportPower.Instance.OverlayApp.DrawProgressbar = false;
			LevelSetup.CurrentGameKills = 0;
			TimeControl.forcedTimeScale = -1f;
			SHGUI.current.TurnBackgroundOff(false);
			this.flow.ReleasePlayerLookAt();
			LevelSetup.CurrentLevelInfo = new LevelInfo(LevelSetup.CurrentLevelInfo)
			{
				FlowControl = "LevelFlowControlLevel2"
			};
			// Fires after five times the teleport cooldown (a cooldown of 3 gives 15 seconds). It
			// then shows the one-more-time text and swaps the kill text, and 1 second later it
			// turns the constant notification back on.
			global::Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.Enqueue(delegate
			{
				TextManager.DisplayQuick("TowerTop3FlowControlVariant2.03.ONE_MORE_TIME".T(), 1f);
				BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant2.04.RETURN_TO_MAINFRAME".T();
				global::Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.Enqueue(delegate
				{
					TeleportPower.Instance.DisplayTowerTopConstantNotification = true;
				}, 1f, true);
			}, TeleportPower.Instance.cooldownTime * 5f, false);
			BriraroAiManager.CURRENT.ClearSpawnersList();
		});
		base.WaitRealtime(0.25f);
		// Only a first play, the one that came through the hotswitch, runs the FOV interpolator a
		// second time.
		if (LevelSetup.CurrentLevelPlayCount == 0)
		{
			base.Interpolator("HotSwitchFov");
		}
		this.TowerServer.OnEnteringStarted = delegate
		{
			TeleportPower.Instance.OverlayApp.DrawProgressbar = false;
			BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant2.02.".T();
			Crosshair2D.Instance.SetEnabled(false);
			TextManager.THIS.AllowTextDisplay = false;
		};
		this.TowerServer.OnEnter = delegate
		{
			HandManager.THIS.Throw();
			this.Spawner.SetActive(false);
			LevelSetup.CurrentLevelPlayCount = 0;
			BriraroAiManager.CURRENT.KillAllEnemies();
			BriraroAiManager.CURRENT.TextOnEnemyKill = "TowerTop3FlowControlVariant2.02.".T();
			LevelSetup.Instance.SwitchToFlowControl("LevelFlowControlLevel3");
		};
		this.ExecuteFunction(delegate
		{
			this.TowerServer.Enterable = true;
			TeleportPower.Instance.OverlayApp.DrawProgressbar = true;
			Crosshair2D.Instance.CancelDisableHard();
			CameraManager.Instance.BlacknessCamera.enabled = false;
		});
		// With a threshold of 3, EnemiesB spawns once fewer than 3 enemies remain, and the Spawner
		// activates once fewer than 3 remain again.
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

	public GameObject TeleportToLevel2;

	public GameObject PlayerLookatLevel2;

	public GameObject LogicLevel2;

	public HotswitchableObject TowerServer;

	public GameObject AutoHotswitchCamera;

	public GameObject AutoHotswitchEnemyTarget;

	public GameObject EnemiesA;

	public GameObject EnemiesB;
}
