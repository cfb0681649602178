using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;
using Pathfinding;
using ParadoxNotion;
using ParadoxNotion.Events;

	/// <summary>
	/// Level script that fades in, shows text and turns on god mode.
	/// </summary>
	public class VelrevoDonutAlleyFlowControl : LevelTimeline{
		
		void Start () {
			Init();
			
			WaitForLevelLoad();
			
			StandardFadeIn(1f);
			
			
			
			DisplayText("lol", 0.8f, false);
			
			ConsoleCommand("god 1");
			
			
			
		}
	}
