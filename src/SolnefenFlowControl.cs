using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;
using Pathfinding;
using ParadoxNotion.Serialization;
using ParadoxNotion;

	/// <summary>
	/// Fades in and starts endless mode.
	/// </summary>
	public class SolnefenFlowControl : LevelTimeline{
		
		void Start () {
		
			Init();
			
			WaitForLevelLoad();
			
			StandardFadeIn(1f);
			
			InitEndless();
		}
		
	}
