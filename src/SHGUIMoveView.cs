/*
 * Drifts its contents one cell at a time. Each redraw runs down two timers, and when one expires
 * it moves x or y one cell in the direction of that axis's speed sign before drawing.
 */
using UnityEngine;

public class SHGUIMoveView : SHGUIview
{
	public int xSpeed;

	public int ySpeed;

	private float timeToNextUpdateX;

	private float timeToNextUpdateY;

	private float updateFrequencyX = 1f;

	private float updateFrequencyY = 1f;

	public SHGUIMoveView(int xSpeed = 0, int ySpeed = 0)
	{
		Init();
		this.xSpeed = xSpeed;
		this.ySpeed = ySpeed;
		// Speeds are in cells per second: speed 4 gives a step every 0.25 s. Speed 0 gives an
		// infinite interval, so that axis never moves.
		updateFrequencyX = 1f / Mathf.Abs(xSpeed);
		updateFrequencyY = 1f / Mathf.Abs(ySpeed);
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
		{
			return;
		}
		timeToNextUpdateX -= Time.unscaledDeltaTime;
		timeToNextUpdateY -= Time.unscaledDeltaTime;
		if (timeToNextUpdateX <= 0f)
		{
			if (xSpeed > 0)
			{
				x++;
			}
			if (xSpeed < 0)
			{
				x--;
			}
			timeToNextUpdateX = updateFrequencyX;
		}
		if (timeToNextUpdateY <= 0f)
		{
			if (ySpeed > 0)
			{
				y++;
			}
			if (ySpeed < 0)
			{
				y--;
			}
			timeToNextUpdateY = updateFrequencyY;
		}
		base.Redraw(offx, offy);
	}

	public override void Update()
	{
		base.Update();
	}
}
