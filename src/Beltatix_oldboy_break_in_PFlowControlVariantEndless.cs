/*
 * Starts the endless variant of the break-in level: init, wait for load, fade in over one second,
 * then InitEndless.
 */
using UnityEngine;
using NodeCanvas.Framework;


	public class Beltatix_oldboy_break_in_PFlowControlVariantEndless : LevelTimeline{

		void Start ()
		{
			Init();
		
			WaitForLevelLoad();
		
			StandardFadeIn(1f);
		
			InitEndless();
		}
	}
