/*
 * Fades in, shows one line, then spawns EnemiesToSpawn after the enemy-count step and ends on
 * kill-all.
 */
using UnityEngine;
using SUPERHOT.Localization;

public class BeltatixTower00b_2_PFlowControl : LevelTimeline
{
	public GameObject EnemiesToSpawn;

	void Start()
	{
		Init();
		WaitForLevelLoad();
		StandardFadeIn();
		
		DisplayText("BeltatixTower00b_2.01.CONSIDER_IT_DONE".T(), 0.5f);
		EnemyCountBelow(3);
		SpawnEnemy(EnemiesToSpawn);
		KillemAllEnding();
	}
}
