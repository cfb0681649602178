using UnityEngine;

//a rectangle of glitch characters that change every moveDelay seconds (below 0: every frame);
//while fading, each cell shows with the chance fade

public class SHGUIscrambrect : SHGUIview {

	int startx, starty, endx, endy;
	char[] cells;
	float moveTimer;

	public float moveDelay = 0.05f;

	public SHGUIscrambrect(int Startx, int Starty, int Endx, int Endy)
	{
		Init();
		startx = Startx;
		starty = Starty;
		endx = Endx;
		endy = Endy;
		cells = new char[Mathf.Max(0, (endx - startx + 1) * (endy - starty + 1))];
		Scramble();
	}

	void Scramble()
	{
		for (int i = 0; i < cells.Length; i++) {
			cells[i] = StringScrambler.GetGlitchChar();
		}
	}

	public override void Update()
	{
		base.Update();

		moveTimer -= Time.unscaledDeltaTime;
		if (moveTimer < 0f) {
			moveTimer = moveDelay;
			Scramble();
		}
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
			return;

		int width = endx - startx + 1;
		for (int i = 0; i < cells.Length; i++) {
			if (fade < 1f && Random.value >= fade)
				continue;
			SHGUI.current.SetPixelFront(cells[i], x + offx + startx + i % width, y + offy + starty + i / width, color);
		}

		base.Redraw(offx, offy);
	}
}
