/*
 * Draws one spinner character at x,y, stepping through the four frames on unscaled time so a
 * paused game still spins.
 */
using UnityEngine;

//a spinning bar that turns one step every stepTime seconds

public class SHGUILoadingIndicator : SHGUIview {

	const string frames = "|/-\\";

	float stepTime;
	float timer;
	int frame;

	public SHGUILoadingIndicator(int X, int Y, float stepTime, char Col = 'w')
	{
		Init();
		x = X;
		y = Y;
		this.stepTime = stepTime;
		SetColor(Col);
	}

	public override void Update()
	{
		base.Update();

		timer -= Time.unscaledDeltaTime;
		// timer starts at 0, so the first Update already steps to frame 1; the modulo wraps frame
		// 3 back to 0.
		if (timer < 0f) {
			timer = stepTime;
			frame = (frame + 1) % frames.Length;
		}
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
			return;
		if (fade >= 1f || Random.value < fade)
			SHGUI.current.SetPixelFront(frames[frame], x + offx, y + offy, color);
		base.Redraw(offx, offy);
	}
}
