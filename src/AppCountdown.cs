/*
 * Shows a five-second countdown and kills itself once the timer drops below zero.
 */
using UnityEngine;

public class AppCountdown : SHGUIappbase {
	private float timer;

	public AppCountdown()
		: base("countdown")
	{
		timer = 5f;
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
		{
			return;
		}
		base.Redraw(x, y);
		// Only the first character of the timer is drawn: 4.37 shows '4', and any value under 1
		// shows '0'.
		SHGUI.current.SetPixelFront(timer.ToString()[0], 5, 5, 'z');
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (fadingOut)
		{
			return;
		}
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
	}

	public override void Update()
	{
		base.Update();
		timer -= Time.unscaledDeltaTime;
		if (timer < 0f)
		{
			Kill();
		}
	}
}
