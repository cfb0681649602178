/*
 * Fills the screen with rings of pattern characters around its centre and scrolls them by shifting
 * the pattern offset every 0.04 seconds, then draws the app interface on top.
 */
using System;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public class AppFrame : SHGUIappbase {
	private float timer;

	private int offset;

	public float timeout = float.MaxValue;

	private string pattern = "░▒▓█████▓▒░                        ";

	private string patternSource = ".,'";

	public bool direction = true;

	public AppFrame()
		: base(string.Empty) {
		RegeneratePattern();
		direction = true;
		APPINSTRUCTION.hidden = true;
	}

	private void RegeneratePattern() {
		StringBuilder builder = new StringBuilder();
		int groups = 3;
		while (groups > 0) {
			// Random.Range with int bounds gives 1 or 2 characters per group. With three groups
			// and six spaces each, the pattern is 21 to 24 characters long.
			int count = Random.Range(1, 3);
			for (int j = 0; j < count; j++) {
				char character = patternSource[Random.Range(0, patternSource.Length - 1)];
				builder.Append(character);
			}
			groups--;
			builder.Append("      ");
		}
		pattern = builder.ToString();
	}

	public override void Update() {
		timeout -= Time.unscaledDeltaTime;
	}

	public override void Redraw(int offx, int offy) {
		if (UnityEngine.Random.value > 0.995f) {
		}
		int centerX = SHGUI.current.resolutionX / 2;
		int centerY = SHGUI.current.resolutionY / 2;
		int halfWidth = SHGUI.current.resolutionX / 2;
		int halfHeight = SHGUI.current.resolutionY / 2;
		for (int i = centerX - halfWidth; i < centerX + halfWidth; i++) {
			for (int j = centerY - halfHeight; j < centerY + halfHeight; j++) {
				// Doubling the vertical offset makes rings span half as many rows as columns.
				int distance = (int)new Vector2(i - centerX, (j - centerY) * 2).magnitude;
				char character = pattern[GetPatternIndex(distance)];
				SHGUI.current.SetPixelFront(character, i, j, 'z');
			}
		}
		timer -= Time.unscaledDeltaTime;
		if (timer < 0f) {
			timer = 0.04f;
			// direction picks whether offset shrinks (true) or grows (false).
			if (!direction) {
				offset++;
			}
			else {
				offset--;
			}
		}
		RedrawAppGui(offx, offy);
	}

	private int GetPatternIndex(int i)
	{
		// Mathf.Abs folds negative remainders, which C# keeps negative for negative offsets: with
		// a 22-character pattern the divisor is 21, so i = 3 and offset = −10 give −7 and then 7.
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

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (fadingOut)
		{
			return;
		}
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (fadingOut)
		{
			return;
		}
	}
}
