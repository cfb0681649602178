/*
 * Endless variant: load, fade in, then hand over to InitEndless.
 */
using UnityEngine;
using SUPERHOT.Localization;

public class BeltatixSuperHotOffice_PFlowControlVariantEndless : LevelTimeline
{
	void Start()
	{
		Init();
		WaitForLevelLoad();

		StandardFadeIn();
		InitEndless();
	}
}
