/*
 * Plays the next stage in the same pattern: a first play forces a hotswitch into
 * AutoHotswitchEnemyTarget, seen through AutoHotswitchCamera, and a replay teleports, timeshifts
 * and fades in. Hotswitch readiness is then turned off, and once no enemies remain TowerServer
 * becomes Enterable; the last phase ends on Entered.
 */
using UnityEngine;

public class TowerTopFlowControlVariant2 : LevelTimeline
{
	private void Start()
	{
		base.Init();
		base.WaitForLevelLoad();
		base.Activate(this.EnemiesLevel2);
		if (LevelSetup.CurrentLevelPlayCount == 0)
		{
			base.Activate(this.AutoHotswitchEnemyTarget);
			base.Activate(this.AutoHotswitchCamera);
			base.WaitRealtime(0.1f);
			this.ExecuteFunction(delegate
			{
				this.flow.ExternalCameraFadeIn(1f);
			});
			base.WaitRealtime(1f);
			this.ExecuteFunction(delegate
			{
				// Passes null as the look point, unlike the previous stage, which passes
				// PlayerLookatLevel1's position.
				TeleportPower.Instance.ForceHotswitch(this.AutoHotswitchEnemyTarget, null);
			});
			base.WaitRealtime(1f);
		}
		else
		{
			base.TeleportPlayer(this.TeleportToLevel2);
			base.MakePlayerLookAt(this.PlayerLookatLevel2);
			base.Timeshift(0.3f, 1f);
			base.StandardFadeIn(1f);
		}
		// Runs on both paths, after either the forced hotswitch or the replay fade-in.
		base.SetHotswitchReady(false);
		base.DisplayText("TowerTopFlowControlVariant2.01.THEY_WERE_READY".T(), 0.4f, false);
		base.WaitRealtime(0.5f);
		base.EnemyCountBelowWithSpawners(1);
		// Waits 2 seconds after the enemy count falls below 1 before opening the server.
		base.Wait(2f);
		this.ExecuteFunction(delegate
		{
			this.TowerServer.Enterable = true;
		});
		base.DisplayText("TowerTopFlowControlVariant2.02.ONE_MORE_TIME".T(), 0.4f, false);
		base.NewPhase().EndCondition(() => this.TowerServer.Entered);
		base.Wait(1000f);
	}

	public GameObject TeleportToLevel2;

	public GameObject PlayerLookatLevel2;

	public GameObject EnemiesLevel2;

	public HotswitchableObject TowerServer;

	public GameObject AutoHotswitchCamera;

	public GameObject AutoHotswitchEnemyTarget;
}
