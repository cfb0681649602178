/*
 * Slows time to 0.3 and fades in after one real second, then shows the border text. SecondPhase
 * spawns once EnemyCountBelowWithSpawners(2) passes, and the level ends when all are killed.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;

	public class TowerBorderFlowControl : LevelTimeline{
		
		public GameObject SecondPhase;
		
		void Start () {
			Init();
			
			WaitForLevelLoad();
			
			Timeshift(0.3f, 1f);
			
			WaitRealtime(1f);
			
			StandardFadeIn(1f);
			
			
			DisplayText(	"TowerBorderFlowControl.01.BORDER_LINE".T(), 0.4f, false);
			
			EnemyCountBelowWithSpawners(2);
			
			
			SpawnEnemy(SecondPhase);
			
			
			
			KillemAllEnding();
			
		}
	}
