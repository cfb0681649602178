/*
 * Scripts the break-in level: time is slowed to 0.44 after load and the screen fades in. One step
 * gives the melee weapon and breaks StartingGlass together. Once the first enemies are gone,
 * EnemiesToSpawn is activated before the kill-all ending.
 */
using UnityEngine;
using NodeCanvas.Framework;

	public class Beltatix_oldboy_break_in_PFlowControlVariantNormal : LevelTimeline{
		public GameObject EnemiesToSpawn;
		public GunPickup WeaponToGivePrefab;
		public BreakGlass StartingGlass;
		
		void Start () {
			Init();
		
			WaitForLevelLoad();

		

			Timeshift(0.44f, 1f);
		
			WaitRealtime(0.65f);
		
			StandardFadeIn(1f);
			
			WaitRealtime(0.25f);
			
			
			ExecuteFunction(
			() =>
			{
				flow.GiveSimpleMeleeWeaponToPlayer(WeaponToGivePrefab);
				StartingGlass.Break();
				
			}
			);
			
			
			DisplayText(	"Beltatix_oldboy_break_in.01.S_BREAK_IN".T(), 0.4f, false);
			

			EnemyCountBelow(1);

			Wait(0.1f);
			
			DisplayText(	"Beltatix_oldboy_break_in.02.D_SHUTTING_DOWN_THE_OPERATION".T(), 0.4f, false);
		
		
			Activate(EnemiesToSpawn);
			
			
		
		
			KillemAllEnding();
		}
	}
