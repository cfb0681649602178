/*
 * Queues the train fight. After a slow-motion fade-in, door 1 opens with the first wave and the
 * conductor. Door 2 opens for a second wave once fewer than two enemies remain, and door 3 opens
 * before the kill-all ending.
 */
using UnityEngine;

public class TrainFightFlowControl : LevelTimeline {

	public GameObject FirstEnemies;
	public GameObject SecondEnemies;
	public GameObject Conductor;
	public GameObject Door1;
	public GameObject Door2;
	public GameObject Door3;

	void Start () {
		Init();

		WaitForLevelLoad();
		Timeshift(0.11f, 1f);
		StandardFadeIn();

		DisplayText(LocalizationAccessHelperExtensions.T("TrainFightFlowControl.01.HEAD_OUT"));
		PlayObjectTransformers(Door1);
		SpawnEnemy(FirstEnemies);
		SpawnEnemy(Conductor);
		EnemyCountBelow(5);

		DisplayText(LocalizationAccessHelperExtensions.T("TrainFightFlowControl.02.YOUR_STOP"));
		EnemyCountBelow(2);

		PlayObjectTransformers(Door2);
		SpawnEnemy(SecondEnemies);

		Wait(0.5f);
		EnemyCountBelow(2);

		PlayObjectTransformers(Door3);

		DisplayText(LocalizationAccessHelperExtensions.T("TrainFightFlowControl.03.TICKETS_PLEASE"));
		KillemAllEnding();
	}
}
