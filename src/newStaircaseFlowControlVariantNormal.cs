/*
 * Runs three phases after a 0.2 timeshift and fade-in. SecondPhase spawns when fewer than two
 * enemies remain. Two seconds later, ThirdPhase spawns once the count is below three, and then the
 * kill-all ending runs.
 */
using UnityEngine;
using NodeCanvas.Framework;


	public class newStaircaseFlowControlVariantNormal : LevelTimeline{
		public GameObject SecondPhase;
		
		public GameObject ThirdPhase;

		void Start () {
			Init();
		
			WaitForLevelLoad();
		
			
		
			 Timeshift(0.2f, 1f);
			
			WaitRealtime(0.3f);
			
			StandardFadeIn(1f);
		
		
		
			DisplayText(	"newStaircaseFlowControl.01.THEY_ARE_DISPOSABLE".T(), 0.4f, false);
		
			EnemyCountBelow(2);
		
			
		
			SpawnEnemy(SecondPhase);
		
			
			Wait(2f);

			EnemyCountBelow(3);
		
			SpawnEnemy(ThirdPhase);
		
			KillemAllEnding();
		}
	}
