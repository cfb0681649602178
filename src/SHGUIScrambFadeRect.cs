/*
 * Each redraw blanks random rows of a fixed screen rectangle with transparent blocks. A row is
 * blanked when a random draw exceeds fade, so fade 1 blanks none.
 */
using UnityEngine;

public class SHGUIScrambFadeRect : SHGUIview
{
	private int startX;

	private int startY;

	private int endX;

	private int endY;

	public SHGUIScrambFadeRect(int aStartX, int aStartY, int aEndX, int aEndY)
	{
		Init();
		startX = aStartX;
		startY = aStartY;
		endX = aEndX;
		endY = aEndY;
		color = 'w';
	}

	public override void Redraw(int offx, int offy)
	{
		base.Redraw(x, y);
		for (int i = startY; i < endY; i++)
		{
			if (!(Random.value > fade))
			{
				continue;
			}
			for (int j = startX; j < endX; j++)
			{
				SHGUI.current.SetPixelFront('█', j, i, 't');
			}
		}
	}
}
