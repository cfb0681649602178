/*
 * Drives the level intro as an ordered series of LevelTimeline steps. It fades the audio submaster
 * out, then forces the view toward PlayerLookAt with actions blocked while WeaponToGivePrefab is
 * handed over. It then releases the player into a forced attack, shows the walk and shoot
 * tutorials, spawns EnemiesToSpawn and runs the kill-all ending, after which the current level is
 * unlocked.
 */
using UnityEngine;
using SUPERHOT.Localization;

public class BeltatixAddictIntro_PFlowControl : LevelTimeline
{
	public GameObject EnemiesToSpawn;
	public GameObject WeaponToGivePrefab;

	public Transform PlayerLookAt;

	void Start()
	{
		Init();

		ExecuteFunction(() => {
			flow.AudioFadeOutSubmasterChannel(0.5f);
		});

		WaitForLevelLoad();

		ExecuteFunction(() => {
			flow.LockPlayerLookAt(PlayerLookAt, false, 1.0f);
			flow.BlockPlayerActions(true);
		});
		WaitRealtime(0.2f);
		GiveWeaponToPlayer(WeaponToGivePrefab);
		WaitForLevelLoad();

		Timeshift(0.5f, 1.0f);

		ExecuteFunction(() => {
			flow.AudioFadeInSubmasterChannel(0.5f);
		});

		Wait(0.50f);
		ExecuteFunction(() => {
			// Actions are unblocked in the same step and before PlayerAttack, so the forced attack
			// is issued with actions already free.
			flow.BlockPlayerActions(false);
			flow.PlayerAttack();
			flow.ReleasePlayerLookAt();
		});
		Timeshift(0.25f, 1.0f);

		Wait(0.26f);

		StandardFadeIn();
		ExecuteFunction(() => {
			
			flow.RequestTutorialMessageLongDelay("MOVE_TUTORIAL_INPUT", "walking", 0.0f);
			flow.IncreaseAmmoCountInAllPistols();

			flow.WaitForPlayerKnowledgeSomeSeconds("walking");
		});
		Wait(0.96f);

		DisplayText("BeltatixAddictIntro.01.TIME_MOVES_ONLY_WHEN_YOU_MOVE".T(), 2.5f, false);

		SpawnEnemy(EnemiesToSpawn);

		Wait(0.750f);
		ExecuteFunction(() => {
			flow.RequestTutorialMessageLongDelay("SHOOT_TUTORIAL_INPUT", "shooting", 0.0f);
		});
		Wait(0.75f);
		KillemAllEnding();
		ExecuteFunction(() => {
			LevelSetup.UnlockCurrentLevel();
		});
	}
}
