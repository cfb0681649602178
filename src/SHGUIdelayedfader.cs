/*
 * Holds this view at full fade and skips its normal update and fading until a countdown in
 * unscaled seconds runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities.CameraEffects;

public class SHGUIdelayedfader : SHGUIview {
	
	float delay;

	public SHGUIdelayedfader(float delay)
	{
		this.delay = delay;
	}

	public override void Update ()
	{
		// Fade is pinned at 1 on every frame, including frames before the countdown ends.
		fade = 1.0f;
		delay -= Time.unscaledDeltaTime;

		if(delay > 0)
			return;

		base.Update ();
	}

	public override void FadeUpdate (float inSpeedMulti = 1, float outSpeedMulti = 1)
	{
		if(delay > 0)
			return;

		base.FadeUpdate(inSpeedMulti, outSpeedMulti);
	}
}
