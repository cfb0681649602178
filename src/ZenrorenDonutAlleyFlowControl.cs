/*
 * Fades in and sends "god 1" to the console. After two real seconds it shows text, waits 2 more
 * seconds through Wait rather than WaitRealtime, activates JaJebe and ends when all are killed.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;

	public class ZenrorenDonutAlleyFlowControl : LevelTimeline{

public GameObject JaJebe;
		
		void Start () {
			Init();
			
			WaitForLevelLoad();
			
			StandardFadeIn(1f);
			
			
			ConsoleCommand("god 1");
			
			
			
			WaitRealtime(2f);
			
			
			
			DisplayText("DUPA", 0.4f, false);
			
			
			Wait(2f);
			
			
			Activate(JaJebe);
			
			KillemAllEnding();
			
			
		}
	}
