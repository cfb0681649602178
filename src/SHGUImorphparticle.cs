/*
 * Moves one screen character in a straight line from its constructor cell to a goal cell over
 * travelTime seconds of unscaled time, then holds it there for AfterGlowTime before marking it
 * finished. SetGoal fills the start and end vectors, which otherwise stay at zero. While the
 * character moves, Redraw swaps in a glitch or target character, more often as progress grows.
 * Once finished, it draws targetChar in finalColor.
 */
using UnityEngine;
public class SHGUImorphparticle {
	private int goalX = 32;
	private int goalY = 12;
	public char finalColor = 'w';
	private char c;
	public int x;
	public int y;
	private int startX;
	private int startY;
	public char color;
	public bool IsAlreadyAssigned;
	public bool finished;
	private float speed = 1f;
	private float distanceToTravel;
	public float elapsedTime;
	public float travelTime = 0.3f;
	public char targetChar = '▓';
	public bool GlitchOnTransition = true;
	
	Vector2 start, end;
	public float AfterGlowTime = 0;
	public SHGUImorphparticle(char c, int x, int y, char color) {
		this.c = c;
		this.x = x;
		this.y = y;
		this.color = color;

		this.startX = x;
		this.startY = y;
		
	}

	public SHGUImorphparticle(SHGUImorphparticle toCopy) {
			this.c = toCopy.c;
			this.x = toCopy.x;
			this.y = toCopy.y;
			this.color = toCopy.color;
			this.finalColor = toCopy.finalColor;
			this.startX = toCopy.startX;
			this.startY = toCopy.startY;
			this.goalX = toCopy.goalX;
			this.goalY = toCopy.goalY;
			this.IsAlreadyAssigned = toCopy.IsAlreadyAssigned;
			this.finished = toCopy.finished;
			this.travelTime = toCopy.travelTime;
			this.targetChar = toCopy.targetChar;
			this.elapsedTime = toCopy.elapsedTime;
			this.start = toCopy.start;
			this.end = toCopy.end;
	}

	public void SetGoal(int x, int y){
		goalX = x;
		goalY = y;
		start = new Vector2(startX,startY);
		end = new Vector2(goalX,goalY);
	}
	
	public void Update() {
		if(finished)
			return;
		elapsedTime += Time.unscaledDeltaTime;
		// Progress is clamped to 0..1. For example, with start (0,0), end (10,4) and 0.15 of 0.3 s
		// elapsed, the position is (5,2), truncated to int.
		Vector2 move = start + (end - start) * (Mathf.Clamp (elapsedTime,0,travelTime) / travelTime);
		x = (int)move.x;
		y = (int)move.y;
		// Snaps to the exact goal once travel time has passed, so int truncation cannot leave the
		// character one cell short.
		if(elapsedTime > travelTime) {
			x = goalX;
			y = goalY;
		}
		if(elapsedTime > travelTime + AfterGlowTime)
		finished = true;
	}
	



	public void Redraw(int offx, int offy) {
		if(!finished) {
			char draww = c;
			// At 0.15 of 0.3 s the swap happens on about half the redraws; at the end of travel it
			// happens on every one.
			if( Random.value < Mathf.Clamp (elapsedTime,0,travelTime) / travelTime){
				if(GlitchOnTransition){
					draww = StringScrambler.GetGlitchChar();
				}else{
					draww = targetChar;
				}

			}
		SHGUI.current.SetPixelFront(draww, x + offx, y + offy, color);
	
		}
		else { SHGUI.current.SetPixelFront(targetChar,x + offx, y + offy, finalColor);
		}
	}

	

}
