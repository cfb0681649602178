/*
 * Endless variant: after load and fade-in it goes straight to the kill-all ending.
 */
using UnityEngine;
using SUPERHOT.Localization;

public class BeltatixDesperadosBar_EndlessFlowControl : LevelTimeline	
{
	void Start()
	{
		Init();
		WaitForLevelLoad();
		StandardFadeIn();

		KillemAllEnding();
	}
}
