/*
 * After fade-in, waits until fewer than two enemies remain, spawns EnemiesToSpawn and ends when
 * all are killed.
 */
using UnityEngine;

using NodeCanvas.Framework;

	public class LotusRoadFlowControl : LevelTimeline{
		public GameObject EnemiesToSpawn;
		public GameObject WeaponToGivePrefab;
		
		void Start () {
			Init();
			
			WaitForLevelLoad();
					
			StandardFadeIn(1f);
			
			
			
			EnemyCountBelow(2);

			
			
			
			SpawnEnemy(EnemiesToSpawn);
			
			
			KillemAllEnding();
		}
	}
