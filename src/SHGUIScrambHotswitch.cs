/*
 * Paints a band of cycling block glyphs, one glyph per row repeated across that row.
 * RegenerateCarpet builds a string of random glyphs. Redraw rotates the string one place about
 * every 0.01 s, which makes the rows scroll. With probability 1 - Fill, a row becomes a
 * transparent gap, or is left undrawn if FillGapsWithTransparency is off.
 */
using UnityEngine;

public class SHGUIScrambHotswitch : SHGUIview
{
	public float Fill = 1f;

	private int startx;

	private int starty;

	private int endx;

	private int endy;

	private float moveDelay;

	private bool currentDir;

	private int secretIndex;

	private string currentScramble = "▀▄█";

	private string scrabmleSource = "▀▄█▌░▒▓■▪";

	public bool allowSecretDisplay = true;

	public bool FillGapsWithTransparency = true;

	public SHGUIScrambHotswitch(int Startx, int Starty, int Endx, int Endy)
	{
		Init();
		startx = Startx;
		starty = Starty;
		endx = Endx;
		endy = Endy;
		color = 'w';
		RegenerateCarpet();
		currentDir = Random.value > 0.5f;
		currentDir = true;
	}

	private void RegenerateCarpet()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		int length = Random.Range(2, 30);
		length = 26;
		bool filled = true;
		for (int i = 0; i < length; i++)
		{
			filled = !filled;
			filled = true;
			if (filled)
			{
				// Random.Range with integer bounds excludes the upper bound, so indices run from 0
				// to Length - 2.
				stringBuilder.Append(scrabmleSource[Random.Range(0, scrabmleSource.Length - 1)]);
			}
			else
			{
				stringBuilder.Append(' ');
			}
		}
		currentScramble = stringBuilder.ToString();
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
		{
			return;
		}
		int left = 0;
		int right = endx;
		int top = 0;
		int bottom = endy;
		moveDelay -= Time.unscaledDeltaTime;
		if (moveDelay < 0f)
		{
			// Skipping about 38% of the ticks makes the scroll uneven.
			if (Random.value <= 0.62f)
			{
				if (currentDir)
				{
					char firstChar = currentScramble[0];
					currentScramble = currentScramble.Remove(0, 1);
					currentScramble += firstChar;
				}
				else
				{
					char lastChar = currentScramble[currentScramble.Length - 1];
					currentScramble = currentScramble.Remove(currentScramble.Length - 1, 1);
					currentScramble = lastChar + currentScramble;
				}
			}
			moveDelay = 0.01f;
		}
		int step = 0;
		// Rows 0 to endy and columns 0 to endx are both inclusive. Row i reads glyph (i + 1) mod
		// length, so with 26 glyphs row 0 uses index 1 and row 25 uses index 0.
		for (int i = top; i <= bottom; i++)
		{
			step++;
			char rowColor = color;
			char rowChar = currentScramble[step % currentScramble.Length];
			if (Random.value > Fill)
			{
				rowColor = 't';
				rowChar = '█';
				if (!FillGapsWithTransparency)
				{
					continue;
				}
			}
			for (int j = left; j <= right; j++)
			{
				if (currentScramble[step % currentScramble.Length] == 'A')
				{
					SHGUI.current.SetPixelFront('█', j, i, FillGapsWithTransparency ? 't' : 'w');
				}
				else
				{
					SHGUI.current.SetPixelFront(rowChar, j, i, rowColor);
				}
				SHGUI.current.SetPixelBack(' ', j, i, '0');
			}
		}
	}
}
