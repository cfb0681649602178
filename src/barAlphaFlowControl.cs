/*
 * Scripts the bar level: time slows to 0.3 and a black segue and text run. After five real
 * seconds, the four ObjectTransformer doors play in one step, two enemies spawn, the spawner is
 * activated and the kill-all ending takes over.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using ParadoxNotion;

	public class barAlphaFlowControl : LevelTimeline{
		
		public GameObject enemy1;
		public GameObject enemy2;

		public GameObject spawner;

		public ObjectTransformer door1;
		public ObjectTransformer door2;
		public ObjectTransformer door3;
		public ObjectTransformer door4;
		
		
		
		void Start () {
			Init();

			WaitForLevelLoad();

			

			Timeshift(0.3f, 1f);
			
			WaitRealtime(1f);
			
			BlackSegway("barAlphaFlowControl.01.D_WRONG_PLACE".T());
			
			
			
			DisplayText(	"barAlphaFlowControl.02.WRONG_TIME".T(), 0.4f, false);
			
			
			
			WaitRealtime(5f);
			
			
			
			DisplayText(	"barAlphaFlowControl.03.MORE_SHOTS".T(), 0.4f, false);
					
			// All four Play calls sit in one lambda, so the doors start together rather than as
			// separate steps.
			ExecuteFunction(()=>
			{door1.Play();
				door2.Play();
				door3.Play();
				door4.Play();	});

			
			SpawnEnemy(enemy1);
			
			SpawnEnemy(enemy2);
			Activate(spawner);
			                     
			KillemAllEnding();
		}
	}
