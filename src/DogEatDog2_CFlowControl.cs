/*
 * Scripts a three-wave level: after load, time is set to 0.6 and the screen fades in. PopUpEnemy,
 * FirstEnemies and SecondEnemies then spawn in turn, each only once no enemies remain. Two seconds
 * after the last wave dies, the next level loads through tunnels.
 */
using UnityEngine;

using NodeCanvas.Framework;

	public class DogEatDog2_CFlowControl : LevelTimeline{
		public GameObject PopUpEnemy;
		public GameObject FirstEnemies;
		public GameObject SecondEnemies;
		
		void Start () {
			Init();
		
			WaitForLevelLoad();
		

		
		
			Timeshift(0.6f, 1f);
			
		
		
		
		
		
			StandardFadeIn(1f);
			
			
			
		
		
		
			DisplayText(	"combayt|test", 0.4f, false);
		
			EnemyCountBelow(1);

			
		
			SpawnEnemy(PopUpEnemy);

			EnemyCountBelow(1);
		

			SpawnEnemy(FirstEnemies);
		
			EnemyCountBelow(1);
			
			
			SpawnEnemy(SecondEnemies);
			
			
			EnemyCountBelow(1);
			Wait(2f);
			
			
			ImplementedAction(() => flow.LoadNextLevelWithTunnels());
			
			
		}
	}
