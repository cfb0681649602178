/*
 * After load and fade-in, shows one line of text for 0.4 and then sends the console command "god
 * 1".
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;

	public class VelrevoDonutAlleyFlowControl : LevelTimeline{
		
		void Start () {
			Init();
			
			WaitForLevelLoad();
			
			StandardFadeIn(1f);
			
			
			
			DisplayText("lol", 0.8f, false);
			
			ConsoleCommand("god 1");
			
			
			
		}
	}
