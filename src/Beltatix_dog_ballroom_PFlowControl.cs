/*
 * Hands the player Katana before the fade-in and shows text, then after the enemy-count step
 * spawns EnemiesToSpawn and ends on kill-all once the count check passes again.
 */
using UnityEngine;
using SUPERHOT.Localization;

public class Beltatix_dog_ballroom_PFlowControl : LevelTimeline
{
	public GameObject EnemiesToSpawn;
	public GameObject RestartBlock;
	public GameObject Katana;

	public Material Concrete;

	void Start()
	{
		Init();
		WaitForLevelLoad();

		GiveWeaponToPlayer(Katana);
		StandardFadeIn();
		WaitRealtime(1.0f);

		DisplayText("Beltatix_dog_ballroom.02.GET_DOWN".T(), 0.40f);
		Wait(0.1f);
		EnemyCountBelow(1);
		DisplayText("Beltatix_dog_ballroom.03.HIGHER_UP".T(), 0.70f);
		SpawnEnemy(EnemiesToSpawn);

		WaitRealtime(1);

		EnemyCountBelow(1);
		KillemAllEnding();
	}
}
