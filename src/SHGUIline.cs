/*
 * Draws one straight line through SHGUI.current.DrawLine, placing it with the view offset.
 */
using UnityEngine;

//represents a horizontal or vertical line drawn with a three-character style (start, fill, end)

public class SHGUIline : SHGUIview {

	int startpos = 0;
	int endpos = 0;
	/// <summary>
	/// Fixed coordinate across the line: the row for a horizontal line, the column for a vertical
	/// one.
	/// </summary>
	int colpos = 0;

	bool horizontal = false;

	string style = "+-+";

	public SHGUIline(int Startpos, int Endpos, int Colpos, bool Horizontal, char Col)
	{
		Init ();

		startpos = Startpos;
		endpos = Endpos;
		colpos = Colpos;
		horizontal = Horizontal;

		SetColor(Col);
	}

	public SHGUIline SetStyle(string Style)
	{
		style = Style;
		return this;
	}

	public override void Redraw(int offx, int offy)
	{
		if (horizontal) {
			// Horizontal lines add offx to the ends and offy to the row, and vertical lines swap
			// the two offsets.
			SHGUI.current.DrawLine (style, startpos+offx, endpos+offx, colpos+offy, horizontal, color, fade);
		} else {
			SHGUI.current.DrawLine (style, startpos+offy, endpos+offy, colpos+offx, horizontal, color, fade);
		}
	}
}
