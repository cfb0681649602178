/*
 * Queues the tower-top fight as timeline steps in Start. On the first play the camera fades in and
 * the player is force-hotswitched into a target enemy; on replays the player is teleported, turned
 * and slowed briefly instead. The enemy count must be cut down twice before the server becomes
 * enterable, and the timeline then waits until it is entered.
 */
using UnityEngine;

public class TowerTopFlowControlVariant3 : LevelTimeline {

	public GameObject SecondEnemies;
	public GameObject LookAtLevel3;
	public GameObject TeleportToLevel2;
	public GameObject Enemies3;
	public HotswitchableObject TowerServer;
	public GameObject AutoHotswitchCamera;
	public GameObject AutoHotswitchEnemyTarget;

	void Start () {
		Init();

		WaitForLevelLoad();
		Activate(Enemies3);

		// A play count of 0 selects the intro hotswitch path, and any later count takes the
		// teleport path.
		if (LevelSetup.CurrentLevelPlayCount == 0) {
			Activate(AutoHotswitchEnemyTarget);
			Activate(AutoHotswitchCamera);
			WaitRealtime(0.1f);
			ExecuteFunction(() => {
				flow.ExternalCameraFadeIn(1f);
			});
			WaitRealtime(1f);
			ExecuteFunction(() => {
				TeleportPower.Instance.ForceHotswitch(AutoHotswitchEnemyTarget);
			});
			WaitRealtime(1f);
		} else {
			TeleportPlayer(TeleportToLevel2);
			
			MakePlayerLookAt(LookAtLevel3);
			Timeshift(0.25f, 1f);
			StandardFadeIn();
		}

		DisplayText(LocalizationAccessHelperExtensions.T("TowerTopFlowControlVariant3.01.KILLING_THEIR_OWN"));
		WaitRealtime(0.5f);
		EnemyCountBelowWithSpawners(2);

		SpawnEnemy(SecondEnemies);

		Wait(0.5f);
		EnemyCountBelowWithSpawners(1);

		WaitRealtime(2f);
		// The server becomes enterable only after the second wave falls below one enemy and two
		// real-time seconds pass, so the end condition cannot be met earlier.
		ExecuteFunction(() => {
			TowerServer.Enterable = true;
		});
		DisplayText(LocalizationAccessHelperExtensions.T("TowerTopFlowControlVariant3.02.FINISH_THIS"));


		NewPhase().EndCondition(() => {
			return TowerServer.Entered;
		});


		Wait(1000f);
	}
}
