/*
 * Only fades the level in over one second and then hands over to KillemAllEnding.
 */
using UnityEngine;
using NodeCanvas.Framework;

	public class OilTank2FlowControl : LevelTimeline{
		
		void Start () {
			Init();
			
			WaitForLevelLoad();
			
			StandardFadeIn(1f);
			
			KillemAllEnding();
		}
	}
