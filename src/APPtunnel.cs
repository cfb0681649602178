/*
 * Draws a tunnel of nested rectangles centred on screen, each filled with one character of a
 * random pattern. Redraw paints them and, every 0.04 s of unscaled time, shifts the offset that
 * maps rectangle size to pattern character, so the rings seem to move.
 */
using System;
using System.Text;
using UnityEngine;

public class APPtunnel : SHGUIappbase
{
	private float timer;
	private int offset;
	private string pattern = "░▒▓█████▓▒░                        ";
	private string patternSource = "█░▒▓    ";
	public bool direction = true;

	public APPtunnel()
		: base("tunnel-app-by-2.71", true)
	{
		RegeneratePattern();
		if (UnityEngine.Random.value > 0.5f)
		{
			direction = true;
		}
		else
		{
			direction = false;
		}
	}

	private void RegeneratePattern()
	{
		StringBuilder stringBuilder = new StringBuilder();
		// Three runs of 3 to 9 doubled characters plus three spaces give a pattern of 27 to 63
		// characters.
		for (int i = 3; i > 0; i--)
		{
			for (int j = UnityEngine.Random.Range(3, 10); j > 0; j--)
			{
				char value = patternSource[UnityEngine.Random.Range(0, patternSource.Length - 1)];
				stringBuilder.Append(value);
				stringBuilder.Append(value);
			}
			stringBuilder.Append("   ");
		}
		pattern = stringBuilder.ToString();
	}

	public override void Update()
	{
	}

	public override void Redraw(int offx, int offy)
	{
		int centerX = SHGUI.current.resolutionX / 2;
		int centerY = SHGUI.current.resolutionY / 2;
		// Drawing the largest first lets each smaller rectangle overwrite the centre of the last.
		for (int num3 = pattern.Length - 1; num3 >= 0; num3--)
		{
			DrawRect(centerX, centerY, num3 * 4, num3, pattern[GetPatternIndex(num3)], 'z');
		}
		timer -= Time.unscaledDeltaTime;
		if (timer < 0f)
		{
			timer = 0.04f;
			if (!direction)
			{
				offset++;
			}
			else
			{
				offset--;
			}
		}
		RedrawAppGui(offx, offy);
	}

	private int GetPatternIndex(int i)
	{
		// A negative offset gives a negative remainder, which Abs folds back: (2 - 5) % 29 = -3
		// becomes index 3.
		return Mathf.Abs((i + offset) % (pattern.Length - 1));
	}

	private void DrawRect(int x, int y, int halfwidth, int halfheight, char c, char color)
	{
		for (int i = x - halfwidth; i < x + halfwidth; i++)
		{
			for (int j = y - halfheight; j < y + halfheight; j++)
			{
				SHGUI.current.SetPixelFront(c, i, j, color);
			}
		}
	}
}
