/*
 * Plays the stage after the player is kicked out. On a first play it activates an enemy and an
 * external camera, fades that camera in, forces a hotswitch into the enemy and sets a monitor
 * screen; on a replay it teleports and fades in. Two enemy waves must then fall before TowerServer
 * becomes Enterable, and the last phase ends once the server reports Entered.
 */
using UnityEngine;

public class TowerTopFlowControlVariant1 : LevelTimeline
{
	private void Start()
	{
		base.Init();
		base.WaitForLevelLoad();
		base.Activate(this.Level1Enemies);
		if (LevelSetup.CurrentLevelPlayCount == 0)
		{
			base.Activate(this.AutoHotswitchEnemyTarget);
			this.ExecuteFunction(delegate
			{
				// Sets the target enemy's idle-pose override to 0 before the camera fade and the
				// forced hotswitch.
				this.AutoHotswitchEnemyTarget.GetComponent<BriraroAiController>()._animator.OverrideIdlePose = 0;
			});
			base.Activate(this.AutoHotswitchCamera);
			base.WaitRealtime(0.1f);
			this.ExecuteFunction(delegate
			{
				this.flow.ExternalCameraFadeIn(1f);
			});
			base.WaitRealtime(0.75f);
			this.ExecuteFunction(delegate
			{
				// Hotswitches into AutoHotswitchEnemyTarget and passes PlayerLookatLevel1's
				// position as the look point; the replay path looks at the same object through
				// MakePlayerLookAt.
				TeleportPower.Instance.ForceHotswitch(this.AutoHotswitchEnemyTarget, new Vector3?(this.PlayerLookatLevel1.transform.position));
			});
			base.WaitRealtime(1f);
			this.ExecuteFunction(delegate
			{
				this.monitor.setScreen(null, 1, 1, 15, false);
			});
		}
		else
		{
			base.TeleportPlayer(this.TeleportToLevel1);
			base.MakePlayerLookAt(this.PlayerLookatLevel1);
			base.StandardFadeIn(1f);
		}
		base.DisplayText("TowerTopFlowControlVariant1.01.THEY_KICKED_YOU_OUT".T(), 0.4f, false);
		base.WaitRealtime(0.5f);
		// SecondWave spawns once fewer than 2 enemies remain, and the server opens only after the
		// count falls below 1 and a further 2 seconds pass.
		base.EnemyCountBelowWithSpawners(2);
		base.SpawnEnemy(this.SecondWave);
		base.Wait(0.5f);
		base.EnemyCountBelowWithSpawners(1);
		base.WaitRealtime(2f);
		this.ExecuteFunction(delegate
		{
			this.TowerServer.Enterable = true;
		});
		base.DisplayText("TowerTopFlowControlVariant1.02.RETURN_TO_MAINFRAME".T(), 0.4f, false);
		base.NewPhase().EndCondition(() => this.TowerServer.Entered);
		base.Wait(1000f);
	}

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
