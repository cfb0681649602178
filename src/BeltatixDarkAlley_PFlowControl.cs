/*
 * Fades in, shows the grab-the-gun line with the pickup tutorial, then after the enemy-count step
 * spawns EnemiesToSpawn and ends on kill-all.
 */
using UnityEngine;
using SUPERHOT.Localization;

public class BeltatixDarkAlley_PFlowControl : LevelTimeline
{
	public GameObject EnemiesToSpawn;

	void Start()
	{
		Init();
		WaitForLevelLoad();
		StandardFadeIn();
		
		DisplayText("BeltatixDarkAlley.01.S_GRAB_THE_GUN".T(), 0.40f);
		ExecuteFunction(() => {
            // Extra pistol ammo is skipped when the one-bullet gameplay modifier is on.
            if (!GameplayModifiers.CURRENT.OnlyOneBullet)
            {
                flow.IncreaseAmmoCountInAllPistols();
            }

            flow.RequestTutorialMessageLongDelay("PICK_WEAPON_TUTORIAL_INPUT", "gunpickup", 0.0f);
		});
		Wait(0.70f);
		EnemyCountBelow(1);
		SpawnEnemy(EnemiesToSpawn);
		DisplayText("BeltatixDarkAlley.02.IT_WAS_A_SETUP".T(), 0.40f);
		Wait(0.1f);
		KillemAllEnding();
	}
}
