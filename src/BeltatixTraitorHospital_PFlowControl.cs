/*
 * Fades in and shows text, then spawns Security once the player enters SecurityTrigger. After the
 * enemy-count step it activates Spawner, waits three realtime seconds and spawns Security2.
 */
using UnityEngine;
using SUPERHOT.Localization;

public class BeltatixTraitorHospital_PFlowControl : LevelTimeline
{
	public GameObject Security;
	public GameObject Security2;
	public GameObject Spawner;
	public GameObject SecurityTrigger;

	void Start()
	{
		Init();
		WaitForLevelLoad();
		StandardFadeIn();

		DisplayText("BeltatixTraitorHospital.01.MAKE_HIM_S_FLY".T(), 0.40f);
		WaitRealtime(0.5f);

		WaitUntilPlayerEntersTrigger(SecurityTrigger);
		SpawnEnemy(Security);

		EnemyCountBelow(1);
		Activate(Spawner);
		WaitRealtime(3.0f);

		SpawnEnemy(Security2);
		KillemAllEnding();
	}
}
