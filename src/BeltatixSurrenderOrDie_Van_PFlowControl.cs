/*
 * Requests the throw tutorial and forces the view toward lookat while actions are blocked, then
 * hands over giveWeapon and forces an attack before releasing the look. After the fade-in it
 * spawns police and then carpack, each behind an enemy-count step, before the kill-all ending.
 */
using System;
using UnityEngine;
using SUPERHOT.Localization;

public class BeltatixSurrenderOrDie_Van_PFlowControl : LevelTimeline
{
	public Transform lookat;
	public GameObject giveWeapon;
	public GameObject police;
	public GameObject carpack;

	void Start()
	{
		Init();
			WaitForLevelLoad();

		ExecuteFunction(() => {
			flow.RequestTutorialMessage("THROW_TUTORIAL_INPUT", "THROWING", 5);
		});

		ExecuteFunction(() => {
			flow.LockPlayerLookAt(lookat, false, 1f);
		});
		BlockPlayerActions(true);

		WaitRealtime(0.1f);
		GiveWeaponToPlayer(giveWeapon);
		WaitForLevelLoad();
		
		Timeshift(0.4f, 1.0f);
		WaitRealtime(0.51f);
		
		BlockPlayerActions(false);
		// new Action(flow.PlayerAttack) binds to the object held in flow when this line runs,
		// whereas a lambda would read flow only when invoked.
		ExecuteFunction(new Action(flow.PlayerAttack));
		WaitRealtime(0.65f);
		ExecuteFunction(new Action(flow.ReleasePlayerLookAt));
		Timeshift(0.1f, 1.0f);
		WaitRealtime(0.1f);
		StandardFadeIn();
		
		DisplayText("BeltatixSurrenderOrDie_Van.01.YOU_MISSED_THROW_YOUR_GUN".T(), 0.8f);
		EnemyCountBelow(1);
		SpawnEnemy(police);
		EnemyCountBelow(2);
		SpawnEnemy(carpack);
		KillemAllEnding();
	}		
}
