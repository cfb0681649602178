/*
 * Fades in, shows the opening line and waits, then after the enemy-count step spawns
 * EnemiesToSpawn, shows more text and ends on kill-all.
 */
using UnityEngine;
using SUPERHOT.Localization;

public class BeltatixDesperadosBar_PFlowControl : LevelTimeline	
{
	public GameObject EnemiesToSpawn;

	void Start()
	{
		Init();
		WaitForLevelLoad();
		StandardFadeIn();
		
		DisplayText("BeltatixDesperadosBar.01.UNFINISHED_BUSINESS".T(), 0.40f);
		Wait(1);
		EnemyCountBelow(2);
		SpawnEnemy(EnemiesToSpawn);
		DisplayText("BeltatixDesperadosBar.02.ASKING_FOR_TROUBLE".T(), 0.40f);
		KillemAllEnding();
	}
}
