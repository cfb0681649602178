/*
 * Opens with a timeshift and chat intro, fades audio in, then after the enemy-count step brings in
 * enemies through Activate(Spawner) rather than SpawnEnemy, before the kill-all ending.
 */
using UnityEngine;
using SUPERHOT.Localization;

public class BeltatixDonutAlleyFlowControl : LevelTimeline	
{
	public GameObject Spawner;

	void Start()
	{
		Init();
		WaitForLevelLoad();

		Timeshift(0.65f, 1.0f);
		WaitRealtime(1.0f);
		ChatIntro("BeltatixDonutAlleyFlowControl.01.WE_KNOW_ABOUT_YOU".T(), false, 32);

		ExecuteFunction(() => {
			flow.AudioFadeInSubmasterChannel(0.5f);
		});

		DisplayText("BeltatixDonutAlleyFlowControl.01.BACKDOOR_OPERATION".T(), 0.80f);
		EnemyCountBelow(1);
		Activate(Spawner);
		DisplayText("BeltatixDonutAlleyFlowControl.02.THEY_NEVER_SAW_IT_COMING".T(), 0.20f);
		KillemAllEnding();
	}
}
