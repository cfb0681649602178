/*
 * Blinks its contents by toggling hidden every blinkTime seconds of unscaled time in Update,
 * counting the toggles in BlinkCounter. SetFlipped inverts the starting state.
 */
using UnityEngine;

public class SHGUIblinkview : SHGUIview
{
	public int BlinkCounter;

	public float blinkTime = 0.2f;

	private float timer;

	private bool clicker;

	public SHGUIblinkview(float blinkTime)
	{
		timer = blinkTime;
		this.blinkTime = blinkTime;
	}

	public SHGUIblinkview SetFlipped()
	{
		hidden = !hidden;
		return this;
	}

	public override void Update()
	{
		base.Update();
		timer -= Time.unscaledDeltaTime;
		if (timer < 0f)
		{
			BlinkCounter++;
			timer = blinkTime;
			hidden = !hidden;
		}
	}
}
