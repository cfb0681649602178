/*
 * Draws a rectangular border as four line subviews whose characters come from a six-character
 * style string.
 */
using UnityEngine;

//represents a border frame made of four lines

public class SHGUIframe : SHGUIview {

	SHGUIview[] lines;

	public SHGUIframe(int Startx, int Starty, int Endx, int Endy, char Col = 'w', string style = null)
	{
		Init ();

		// Style order is top-left, top-right, bottom-left, bottom-right, vertical, horizontal, and
		// a shorter string throws when it is indexed below.
		if(style == null)
			style = GetStandardStyle();

		// The lines do not exist yet, so this call only sets the frame's own color.
		SetColor(Col);

		lines = new SHGUIline[4];
		//horizontal lines
		lines [0] = AddSubView(new SHGUIline(Startx, Endx, Starty, true, Col).SetStyle(""+style[0]+style[5]+style[1]));
		lines [1] = AddSubView(new SHGUIline(Startx, Endx, Endy, true, Col).SetStyle(""+style[2]+style[5]+style[3]));
		//vertical lines
		lines [2] = AddSubView(new SHGUIline(Starty, Endy, Startx, false, Col).SetStyle(""+style[0]+style[4]+style[2]));
		lines [3] = AddSubView(new SHGUIline(Starty, Endy, Endx, false, Col).SetStyle(""+style[1]+style[4]+style[3]));
	}

	public static string GetStandardStyle()
	{
		return "┌┐└┘│─";
	}

	public static string GetSimpleStyle()
	{
		return "┌┐└┘|-";
	}

	public override SHGUIview SetColor (char color)
	{
		this.color = color;

		// Copies the color onto the four lines once they exist.
		if (lines != null)
			for (int i = 0; i < lines.Length; i++) {
				lines [i].color = color;
			}

		return this;
	}
}
