/*
 * Shows opening text, then after the enemy-count step waits half a realtime second, spawns
 * ThirdWave, shows closing text and ends on kill-all.
 */
using UnityEngine;
using SUPERHOT.Localization;

public class BeltatixSuperHotOffice_PFlowControlVariantNormal : LevelTimeline
{
	public GameObject ThirdWave;

	void Start()
	{
		Init();
		WaitForLevelLoad();
		StandardFadeIn();
		
		DisplayText("BeltatixSuperHotOffice.01.WORK_HARDER".T(), 0.50f);
		EnemyCountBelow(2);
		WaitRealtime(0.5f);
		SpawnEnemy(ThirdWave);
		DisplayText("BeltatixSuperHotOffice.02.YOU_RE_FIRED".T(), 0.40f);
		WaitRealtime(0.50f);
		KillemAllEnding();
	}
}
