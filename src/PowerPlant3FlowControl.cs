/*
 * Starts an endless level: init, wait for load, fade in over one second, then InitEndless.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using ParadoxNotion;

	public class PowerPlant3FlowControl : LevelTimeline{
		
		void Start () {
			Init();
			
			WaitForLevelLoad();
			
			StandardFadeIn(1f);
			
			InitEndless();
		}
	}
