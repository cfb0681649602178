/*
 * Draws a full-screen animation of moving bands in text mode. Wave objects add to a per-cell speed
 * grid. Each update adds each speed into a brightness grid that slowly fades, and Redraw maps each
 * value onto a shade ramp. Both grids are flat arrays sized from the current SHGUI resolution.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class APPwaves : SHGUIappbase
{
	public APPwaves() : base("wavetron-app-by-3.14", true)
	{
		this.waves = new List<APPwaves.wave>();
		string text = " ▀▄ ■▪ ";
		this.animation = string.Empty;
		int num = 3 + UnityEngine.Random.Range(0, 20);
		for (int i = 0; i < num; i++)
		{
			this.animation += text[UnityEngine.Random.Range(0, text.Length)];
		}
		this.animation = "   ░░░▒▒▒▓▓▓███▓▓▓▒▒▒░░░  ";
		this.InitScreen();
	}

	private void InitScreen()
	{
		this.width = SHGUI.current.resolutionX;
		this.height = SHGUI.current.resolutionY;
		// Cell (x, y) is stored at index y + x * height, so on a 3-row screen cell (1, 2) is at
		// index 5.
		this.screen = new float[this.width * this.height];
		for (int i = 0; i < this.width; i++)
		{
			for (int j = 0; j < this.height; j++)
			{
				this.screen[j + i * this.height] = 0f;
			}
		}
		this.speeds = new float[this.width * this.height];
		for (int k = 0; k < this.width; k++)
		{
			for (int l = 0; l < this.height; l++)
			{
				this.speeds[l + k * this.height] = 0f;
			}
		}
	}

	/// <summary>
	/// Coordinates outside the grid are ignored, so waves can paint whole rows or columns without
	/// checking bounds.
	/// </summary>
	public void Increment(float speed, int x, int y)
	{
		if (x > this.width - 1)
		{
			return;
		}
		if (y > this.height - 1)
		{
			return;
		}
		if (x < 0)
		{
			return;
		}
		if (y < 0)
		{
			return;
		}
		this.speeds[y + x * this.height] += speed;
	}

	public override void Update()
	{
		base.Update();
		if (!base.FixedUpdater(0.05f))
		{
			return;
		}
		int num = 10;
		if (this.waves.Count < num)
		{
			// Exactly one of the two directions ends up nonzero, so each wave moves along one axis
			// only.
			int num2 = (UnityEngine.Random.value <= 0.5f) ? -1 : 1;
			int dirY = (UnityEngine.Random.value <= 0.5f) ? -1 : 1;
			if (UnityEngine.Random.value > 0.5f)
			{
				num2 = 0;
			}
			else
			{
				dirY = 0;
			}
			this.waves.Add(new APPwaves.wave(this, num2, dirY, UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(0.01f, 0.2f)));
		}
		this.spinTimer += Time.unscaledDeltaTime;
		if (this.spinTimer > 0.02f)
		{
			this.spinTimer = 0f;
		}
		for (int i = 0; i < this.waves.Count; i++)
		{
			this.waves[i].Update();
			if (this.waves[i].dead)
			{
				// Moving i back one place means the element that shifted into this slot is not
				// skipped.
				this.waves.RemoveAt(i);
				i--;
			}
		}
		for (int j = 0; j < this.width - 1; j++)
		{
			for (int k = 0; k < this.height - 1; k++)
			{
				// Increment only ever adds positive speeds, so cells that have been passed keep
				// rising. A constant speed v alone would settle near 49v under the 0.98 fade.
				this.screen[k + j * this.height] += this.speeds[k + j * this.height];
				this.screen[k + j * this.height] *= 0.98f;
			}
		}
	}

	public override void Redraw(int offx, int offy)
	{
		base.Redraw(offx, offy);
		for (int i = 0; i < this.width; i++)
		{
			for (int j = 0; j < this.height; j++)
			{
				float num = this.screen[j + i * this.height];
				// The modulo makes brightness cycle through the ramp. With 26 characters, 30.7 %
				// 25 = 5.7, which gives index 5.
				SHGUI.current.SetPixelFront(this.animation[(int)(num % (this.animation.Length - 1))], i, j, 'z');
			}
		}
		this.APPFRAME.Redraw(offx, offy);
		this.APPLABEL.Redraw(offx, offy);
		this.APPINSTRUCTION.Redraw(offx, offy);
	}

	private List<APPwaves.wave> waves;

	private float[] screen;

	private float[] speeds;

	public int width;

	public int height;

	private float spinTimer;

	private string animation = "▀▄ █ ▌ ░ ▒ ▓ ■▪";

	private class wave
	{
		public wave(APPwaves wavesapp, int dirx, int diry, int delay, float rotationSpeed)
		{
			this.wavesapp = wavesapp;
			this.dirx = dirx;
			this.diry = diry;
			// A wave with nonzero dirx starts at a left or right edge and paints a column. With
			// dirx 0 it keeps isHorizontal and paints a row.
			if (dirx == -1)
			{
				this.x = SHGUI.current.resolutionX;
				this.isHorizontal = false;
			}
			else if (dirx == 1)
			{
				this.x = 0;
				this.isHorizontal = false;
			}
			if (diry == -1)
			{
				this.y = SHGUI.current.resolutionY;
			}
			else if (diry == 1)
			{
				this.y = 0;
			}
			this.walkSpeed = delay;
			this.rotationSpeed = rotationSpeed;
		}

		public void Update()
		{
			// The wave steps once delay drops below zero, then reloads walkSpeed. A walkSpeed of 2
			// makes it step every third tick.
			this.delay--;
			if (this.delay < 0)
			{
				this.x += this.dirx;
				this.y += this.diry;
				this.delay = this.walkSpeed;
				if (this.x < 0 || this.x > this.wavesapp.width - 1 || this.y < 0 || this.y > this.wavesapp.height - 1)
				{
					this.dead = true;
				}
			}
			if (this.isHorizontal)
			{
				for (int i = 0; i < this.wavesapp.width; i++)
				{
					this.wavesapp.Increment(this.rotationSpeed, i, this.y);
				}
			}
			else
			{
				for (int j = 0; j < this.wavesapp.height; j++)
				{
					this.wavesapp.Increment(this.rotationSpeed, this.x, j);
				}
			}
		}

		private int x;

		private int y;

		private int dirx;

		private int diry;

		private float currentWaiter;

		private int delay;

		private float rotationSpeed;

		private APPwaves wavesapp;

		public bool dead;

		private int walkSpeed;

		private bool isHorizontal = true;
	}
}
