/*
 * Runs a short endless-variant script: after level load and a one-second fade-in it shows one line
 * of text and hands over to KillemAllEnding.
 */
using UnityEngine;
using NodeCanvas.Framework;


	public class Beltatix_oldboy_break_in_EndlessFlowControl : LevelTimeline{

		
		void Start () {
			Init();
		
			WaitForLevelLoad();
		
			StandardFadeIn(1f);
		
			DisplayText(	"Beltatix_oldboy_break_in_EndlessFlowControl.01.KEEP_ON_BREAKING".T(), 0.4f, false);

			KillemAllEnding();
		}
	}
