/*
 * Fills the whole screen with rings of characters that drift over time. Each cell's distance from
 * the centre, with the vertical offset doubled, picks a character from a repeating pattern string.
 * A 0.04 s timer moves the offset by one per tick, down when direction is true and up otherwise.
 */
using System.Text;
using UnityEngine;

public class APPcircles : SHGUIappbase
{
	private float timer;

	private int offset;

	private string pattern = "░▒▓█████▓▒░                        ";

	private string patternSource = ".,'";

	public bool direction = true;

	public APPcircles()
		: base("circles-app-by-3.14", true)
	{
		RegeneratePattern();
		direction = true;
	}

	/// <summary>
	/// Three groups of one or two characters (Random.Range(1, 3) excludes 3), each followed by six
	/// spaces, give a pattern 21 to 24 characters long.
	/// </summary>
	private void RegeneratePattern()
	{
		StringBuilder stringBuilder = new StringBuilder();
		int num = 3;
		while (num > 0)
		{
			int num2 = Random.Range(1, 3);
			for (int i = 0; i < num2; i++)
			{
				char value = patternSource[Random.Range(0, patternSource.Length - 1)];
				stringBuilder.Append(value);
			}
			num--;
			stringBuilder.Append("      ");
		}
		pattern = stringBuilder.ToString();
	}

	public override void Update()
	{
	}

	public override void Redraw(int offx, int offy)
	{
		int halfResX = SHGUI.current.resolutionX/2;
		int halfResY = SHGUI.current.resolutionY/2;
		int halfResX_2 = SHGUI.current.resolutionX/2;
		int halfResY_2 = SHGUI.current.resolutionY/2;

		for (int i = halfResX-halfResX_2; i < halfResX+halfResX_2; i++) {
			for (int j = halfResY-halfResY_2; j < halfResY+halfResY_2; j++) {
				// Example: a cell 3 columns and 2 rows from the centre gives the vector (3, 4), so
				// mag is 5.
				int mag = (int)new Vector2(i - halfResX, (j - halfResY) * (2)).magnitude;
				char ch = pattern[GetPatternIndex(mag)];
				SHGUI.current.SetPixelFront(ch, i, j, 'z');
			}
		}

		timer -= Time.unscaledDeltaTime;
		if (timer < 0f)
		{
			timer = 0.04f;
			if (!direction)
			{
				offset += 1;
			}
			else
			{
				offset -= 1;
			}
		}
		RedrawAppGui(offx, offy);
	}

	private int GetPatternIndex(int i) {
		// Abs keeps the index non-negative once a falling offset makes the sum negative.
		return Mathf.Abs((i+offset) % (pattern.Length-1));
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
