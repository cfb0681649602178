/*
 * Timeshifts and fades in, shows raw pipe-separated text without .T(), enables hotswitch at max
 * timescale 1.0, then after the enemy-count step loads the next level directly instead of using
 * KillemAllEnding.
 */
using SUPERHOT.Localization;
using UnityEngine;

public class BeltatixHotswitchCorridorFlowControl : LevelTimeline
{
	public GameObject AutoHotswitchCamera;
	public GameObject AutoHotswitchEnemyTarget;
	public GameObject LookAtMonitor;
	public GameObject TeleportToStart;

	
	void Start()
	{
		Init();
		WaitForLevelLoad();

		Timeshift(0.6f, 1.0f);
		StandardFadeIn();

		DisplayText("hotswitch|now");
		ExecuteFunction(() => {
			flow.SetHotswitchReady(isReady: true, maxTimescale: 1.0f);
		});

		EnemyCountBelow(1);
		DisplayText("you|show|some|potential");
		WaitRealtime(2.5f);
		ImplementedAction(() => flow.LoadNextLevel());
	}
}
