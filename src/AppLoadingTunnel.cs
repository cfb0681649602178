/*
 * Animates a loading tunnel of nested rectangles around the screen center whose characters scroll
 * through a random pattern. Once a timeout derived from the pattern length runs out, it switches
 * to a solid block. Each redraw draws the rectangles largest first so smaller ones cover larger
 * ones. Every 0.08 seconds it shifts the pattern offset one step in the direction chosen at random
 * at construction.
 */
using System;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public class AppLoadingTunnel : SHGUIappbase
{
	private float timer;

	private int offset;

	private float angle;

	public float timeout = float.MaxValue;

	public bool direction = true;

	private string pattern = "░▒▓█████▓▒░                        ";

	private string patternSource = "█░▒▓    ";

	public AppLoadingTunnel() : base(string.Empty, true)
	{
		this.RegeneratePattern();
		this.direction = (Random.value > 0.5f);
		this.APPINSTRUCTION.hidden = true;
	}

	/// <summary>
	/// Builds three runs of 3 to 9 characters from patternSource, each followed by three spaces,
	/// then a run of 'x'. Random.Range excludes its upper bound, so the last source character is
	/// never used. A 40-character pattern gives a timeout of 0.08 × 40 × 1.1 = 3.52 seconds.
	/// </summary>
	private void RegeneratePattern()
	{
		StringBuilder stringBuilder = new StringBuilder();
		int num = 3;
		while (num > 0)
		{
			for (int i = Random.Range(3, 10), j = 0; j < i; j++)
			{
				char value = patternSource[Random.Range(0, this.patternSource.Length - 1)];
				stringBuilder.Append(value);
			}
			num--;
			stringBuilder.Append("   ");
		}
		stringBuilder.Append("xxxxxxxxxxxxxxxe");
		this.pattern = stringBuilder.ToString();
		this.timeout = 0.08f * this.pattern.Length * 1.1f;
	}

	public override void Update()
	{
	}

	public override void Redraw(int offx, int offy)
	{
		this.angle += 45f * Time.unscaledDeltaTime;
		int centerX = SHGUI.current.resolutionX / 2;
		int centerY = SHGUI.current.resolutionY / 2;
		this.timeout -= Time.unscaledDeltaTime;
		if (this.timeout <= 0f)
		{
			this.DrawRect(centerX, centerY, 30, 11, '█', 't', true, 0);
			base.RedrawAppGui(offx, offy);
		}
		else
		{
			for (int i = this.pattern.Length - 1; i >= 0; i--)
			{
				// 'x' cells become solid blocks in color 't'; other characters are drawn in 'z'.
				if (this.pattern[this.GetPatternIndex(i)] != 'x')
				{
					this.DrawRect(centerX, centerY, i * 4, i * 2, this.pattern[this.GetPatternIndex(i)], 'z', false, 0);
				}
				else
				{
					this.DrawRect(centerX, centerY, i * 4, i * 2, this.pattern[this.GetPatternIndex(i)], 't', true, 0);
				}
			}
			this.timer -= Time.unscaledDeltaTime;
			if (this.timer < 0f)
			{
				this.timer = 0.08f;
				if (this.direction)
				{
					this.offset--;
				}
				else
				{
					this.offset++;
				}
			}
			base.RedrawAppGui(offx, offy);
		}
	}

	private int GetPatternIndex(int i)
	{
		// Wraps by Length - 1, so the final 'e' is never shown. Abs folds negative results, so -3
		// becomes 3.
		return Mathf.Abs((i + this.offset) % (this.pattern.Length - 1));
	}

	private void DrawRect(int x, int y, int halfwidth, int halfheight, char c, char color, bool clearBG = false, int angle = 0)
	{
		// Half-open ranges give a rectangle 2·halfwidth wide and 2·halfheight tall.
		for (int i = x - halfwidth; i < x + halfwidth; i++)
		{
			for (int j = y - halfheight; j < y + halfheight; j++)
			{
				SHGUI.current.SetPixelFront(c, i, j, color);
				SHGUI.current.SetPixelBack(' ', i, j, color);
				if (clearBG)
				{
					SHGUI.current.SetPixelFront('█', i, j, color);
					SHGUI.current.SetPixelBack('█', i, j, color);
				}
			}
		}
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (base.fadingOut)
		{
			return;
		}
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (base.fadingOut)
		{
			return;
		}
	}
}
