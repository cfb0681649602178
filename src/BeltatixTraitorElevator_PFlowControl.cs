/*
 * Plays the elevator fight and its scripted breakdown. It gives the throwable, opens doors through
 * ObjectTransformer.Play, and releases BetterSecurity and then Spawner_1 between enemy-count
 * steps. After KillemAllEnding(true) it ends the replay, activates RestartBlocker, hides each
 * GunPickup found and swaps matching renderers to Concrete. It then fades the audio into the
 * static disconnect effect, runs MemoryDump and loads the next level.
 */
using System;
using UnityEngine;
using System.Linq;
using SUPERHOT.Localization;
using Utilities.CameraEffects;

public class BeltatixTraitorElevator_PFlowControl : LevelTimeline
{
	public GunPickup Throwable;
	public ObjectTransformer ElevatorDoor1;
	public ObjectTransformer BossDoor;
	public GameObject BetterSecurity;
	public GameObject Spawner_1;
	public GameObject LastDoors;
	public GameObject RestartBlocker;

	public Material Concrete;

	void Start()
	{
		Init();
		WaitForLevelLoad();
		ExecuteFunction(() => {
			flow.GiveThrowableItemToPlayer(Throwable);
		});

		Timeshift(0.5f, 1.0f);
		WaitRealtime(1.0f);

		StandardFadeIn();

		ExecuteFunction(() => {
			ElevatorDoor1.Play();
		});

		WaitRealtime(1.0f);
		EnemyCountBelow(1);

		WaitRealtime(0.10f);

		ExecuteFunction(() => {
			BossDoor.Play();
		});
		DisplayText("BeltatixTraitorElevator.02.CRASHING_THE_MEETING".T(), 0.40f);
		SpawnEnemy(BetterSecurity);

		
		WaitRealtime(3.0f);
		EnemyCountBelow(1);
		Activate(Spawner_1);
		DisplayText("BeltatixTraitorElevator.03.IT_S_NOT_THE_END".T(), 0.4f);
		Deactivate(LastDoors);


		WaitRealtime(0.5f);
		EnemyCountBelow(1);

		KillemAllEnding(true);

		ExecuteFunction(() => {
			flow.EndPlayingReplay();
			flow.Activate(RestartBlocker);
		});

		Interpolator("StaticPunch");
		ExecuteFunction(() => {
			foreach (var item in UnityEngine.GameObject.FindObjectsOfType<GunPickup>())
			{
				item.gameObject.SetActive(false);
			}
		});

		ExecuteFunction(() => {
			foreach (var item in UnityEngine.GameObject.FindObjectsOfType<Renderer>())
			{
				// A prefix match, so names with extra trailing text still match; when any one
				// material matches, every slot on that renderer becomes Concrete.
				if (item.materials.Any((m) => m.name.StartsWith("numat white emission power")))
				{
					// Renderer.materials hands back an array copy, so the edited array must be
					// assigned back to take effect.
					var materials = item.materials;
					for (int i = 0; i < materials.Length; ++i)
					{
						materials[i] = Concrete;
					}
					item.materials = materials;
				}
			}
		});

		WaitRealtime(0.7f);
		ExecuteFunction(() => {
			flow.AudioFadeOutSubmasterChannel(0.5f);
			flow.PlayDisconnectingSound(2);
		});
		
		ExecuteFunction(() => {
			// TimeScale is raised to 3.5 before the Interpolator step below plays this effect.
			CameraEffectsManager.Instance["DisconnectStaticFadeToBlack"].TimeScale = 3.5f;
		});
		Interpolator("DisconnectStaticFadeToBlack");

		DisplayText("BeltatixTraitorElevator.04.".T(), 0.2f);
		WaitRealtime(5.5f);


		ExecuteFunction(() => {
			
		});

		Interpolator("StaticPunch");
		WaitRealtime(0.2f);
		ExecuteFunction(() => {
			
		});

		MemoryDump(64, true, "BeltatixTraitorElevator.05.REDIRECTING".T(), "NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL NULL ", true);

		Interpolator("StaticPunch");

		ImplementedAction(() => flow.LoadNextLevel());
	}
}
