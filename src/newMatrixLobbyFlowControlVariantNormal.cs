/*
 * Gives the player waepon right after Init, then slows time to 0.7 and fades in. SecondPhase
 * spawns once EnemyCountBelowWithSpawners(1) passes, followed by the kill-all ending.
 */
using UnityEngine;
using NodeCanvas.Framework;


	public class newMatrixLobbyFlowControlVariantNormal : LevelTimeline{
		public GameObject SecondPhase;
		public GameObject waepon;

		void Start () {
			Init();
		
			
			GiveWeaponToPlayer(waepon);
			

			Timeshift(0.7f, 1f);
		
		
		
		
		
			StandardFadeIn(1f);
			
			
			
		
		
		
			DisplayText(	"newMatrixLobbyFlowControlVariantNormal.01.ONE_MORE_STEP".T(), 0.4f, false);
		
			EnemyCountBelowWithSpawners(1);

			
		
			SpawnEnemy(SecondPhase);
		

			KillemAllEnding();
		}
	}
