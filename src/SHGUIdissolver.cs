/*
 * Dissolves the screen with glitch cells that spread outward from five random seeds placed in the
 * constructor. Two full-screen grids take turns: GetGlitch reads one and SetGlitch writes the
 * other, and the ticker flag swaps them after each tick. Each tick of about 0.075 s ages the
 * covered cells and may cover empty cells that touch a covered neighbour. Redraw then paints young
 * cells as glitch characters and older ones as blanks.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Utilities.CameraEffects;

public class SHGUIdissolver : SHGUIview {

	int[] cover1;
	int[] cover2;
	bool ticker = false;
	bool finished;

	public SHGUIdissolver ()
	{
		// Both grids are column-major: cell (x, y) is at y + x*resolutionY, so with resolutionY 24
		// cell (2, 3) is at index 51.
		cover1 = new int[SHGUI.current.resolutionX*SHGUI.current.resolutionY];
		cover2 = new int[SHGUI.current.resolutionX*SHGUI.current.resolutionY];

		for (int i = 0; i < 5; i++) {
			AddRandomSeed();
		}
	}

	void AddRandomSeed()
	{
		int rX = UnityEngine.Random.Range(0,SHGUI.current.resolutionX);
		int rY = UnityEngine.Random.Range(0,SHGUI.current.resolutionY);
		// At construction ticker is false, so the seeds go into cover2, the grid that GetGlitch
		// reads first.
		if(ticker)
			cover1[rY+rX*SHGUI.current.resolutionY]  = cover1[rY+rX*SHGUI.current.resolutionY] + 1;
		else
			cover2[rY+rX*SHGUI.current.resolutionY]  = cover2[rY+rX*SHGUI.current.resolutionY] + 1;
	}

	public void SetGlitch(int C, int x, int y)
	{

		if(x < 0 || x >= SHGUI.current.resolutionX)
			return;
		if(y < 0 || y >= SHGUI.current.resolutionY)
			return;
		
		int i = y+SHGUI.current.resolutionY*x;
		if(ticker)
			cover2[i]  = C;
		else
			cover1[i]  = C;
	}

	public int GetGlitch(int x, int y)
	{
		
		// Cells outside the screen count as 0, so edge cells simply have fewer neighbours.
		if(x < 0 || x >= SHGUI.current.resolutionX)
			return 0;
		if(y < 0 || y >= SHGUI.current.resolutionY)
			return 0;
		
		int i = y+SHGUI.current.resolutionY*x;
		if(ticker)
			return cover1[i];
		else
			return cover2[i];
	}

	public override void Update ()
	{
		base.Update ();

		// The spreading step runs only on the frames where FixedUpdater(0.075f) returns true.
		if (!FixedUpdater(0.075f))
			return;

		// While the last tick still found empty cells, each tick has a one-in-four chance to play
		// the camera punch.
		if (UnityEngine.Random.value>0.75f&&!finished) {
			CameraEffectsManager.Instance ["RedTextPunch"].Play();
		}

		// Stays true only if no cell of cover1 was empty during this sweep.
		finished = true;

		for (int x = 0; x < SHGUI.current.resolutionX; x++) {
			for (int y = 0; y < SHGUI.current.resolutionY; y++) {

				int at = cover1 [y + x * SHGUI.current.resolutionY];

				if (at != 0) {
					cover1[y + x * SHGUI.current.resolutionY]++;
				}
				else
				{
					finished = false;

					int seed = 0;
					seed += GetGlitch(x+1,y);
					seed += GetGlitch(x-1,y);
					seed += GetGlitch(x,y+1);
					seed += GetGlitch(x,y-1);

					// An empty cell beside a covered neighbour becomes covered with even odds,
					// which makes the edge ragged.
					if(seed > 0 && UnityEngine.Random.value > 0.5f)
					{
						SetGlitch(1,x,y);
					}
				}
			}
		}

		ticker = !ticker;
	}
	
	public override void Redraw (int offx, int offy)
	{
		base.Redraw (offx, offy);

		for (int x = 0; x < SHGUI.current.resolutionX; x++) {
			for (int y = 0; y < SHGUI.current.resolutionY; y++) {

				int glitch = GetGlitch(x,y);

				if(glitch != 0) {
					// Values 1 to 4 show a random glitch character, and 5 or more clear the cell
					// to blank white.
					if(glitch < 5) {
						char c = (glitch <= 1 ? 'w' : 'w');
						SHGUI.current.SetPixelFront(StringScrambler.GetGlitchChar(),x,y,c);
						SHGUI.current.SetPixelBack(' ', x,y,'w');
					}
					else
					{
						SHGUI.current.SetPixelFront(' ',x,y,'w');
						SHGUI.current.SetPixelBack(' ', x,y,'w');
					}
					
					// Both grids grow here as well, so a cell ages on each redraw as well as on
					// each tick.
					cover1[y + x * SHGUI.current.resolutionY]++;
					cover2[y + x * SHGUI.current.resolutionY]++;
				}
			}
		}
	}
}
