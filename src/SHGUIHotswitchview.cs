/*
 * Draws two scramble bars, centered on the top and bottom screen rows, that track currentProgress
 * as set by other code. While progress is above zero the bars show; once it stays at zero for 0.75
 * s, the bars reset and the view hides.
 */
using UnityEngine;

public class SHGUIHotswitchview : SHGUIview
{
	public float currentProgress;

	private float time = 0.75f;

	private int Lenght;

	private SHGUIscramblebar HotswitchProgressBarUp;

	private SHGUIscramblebar HotswitchProgressBarDown;

	public SHGUIHotswitchview(int length)
	{
		Init();
		x = 0;
		y = 0;
		Lenght = length;
		// Centering example: width 160 and length 40 give 80 - 20 + 1 = 61.
		HotswitchProgressBarUp = AddSubView(new SHGUIscramblebar(SHGUI.current.resolutionX / 2 - length / 2 + 1, 0, length)) as SHGUIscramblebar;
		HotswitchProgressBarDown = AddSubView(new SHGUIscramblebar(SHGUI.current.resolutionX / 2 - length / 2 + 1, SHGUI.current.resolutionY - 1, length)) as SHGUIscramblebar;
	}

	public override void Update()
	{
	}

	public override void Redraw(int offx, int offy)
	{
		base.Redraw(offx, offy);
		// Once this view has hidden itself, this block stops running, so showing it again needs
		// hidden cleared elsewhere.
		if (!hidden)
		{
			if (currentProgress > 0f)
			{
				HotswitchProgressBarUp.Show();
				HotswitchProgressBarDown.Show();
				hidden = false;
				fade = 1f;
				time = 0.75f;
			}
			else
			{
				time -= Time.unscaledDeltaTime;
				if (time < 0f)
				{
					HotswitchProgressBarUp.Reset();
					HotswitchProgressBarDown.Reset();
					hidden = true;
					fade = 0f;
				}
			}
			HotswitchProgressBarUp.currentProgress = currentProgress * 1f + 0.03f;
			HotswitchProgressBarDown.currentProgress = currentProgress * 1f + 0.03f;
		}
	}
}
