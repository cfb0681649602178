/*
 * Shows the local time as zero-padded hours:minutes, right-aligned so the text ends at column x.
 * The string is rebuilt, and PunchIn is called, only when the hour or minute differs from the
 * previous frame.
 */
using System;
using System.Text;

public class SHGUIclock : SHGUIview {

	private string 						clock							= string.Empty;
	private DateTime					lastDate;

	public SHGUIclock(int X, int Y, char col) {
		x				= X;
		y				= Y;
		SetColor(col);
		
		lastDate 		= DateTime.Now;
		
		RebuildClockString();
	}
	
	public override void Update() {
		base.Update();

		if ((DateTime.Now.Hour != lastDate.Hour) || (DateTime.Now.Minute != lastDate.Minute)) {
			PunchIn(0f);
			RebuildClockString();
		}

		lastDate = DateTime.Now;
	}
	
	private void RebuildClockString() {
		var sb = new StringBuilder();
		sb.Append(Fill(DateTime.Now.Hour + string.Empty));
		sb.Append(":");
		sb.Append(Fill(DateTime.Now.Minute + string.Empty));

		clock = sb.ToString();
	}
	
	public override void Redraw(int offx, int offy) {
		if (hidden) return;
		
		// Subtracting the length right-aligns the text: "09:05" at x = 40 starts at column 35.
		SHGUI.current.DrawText(clock, x + offx - clock.Length, y + offy, color, fade);
	}
	
	private string Fill(string s, int len = 2) {
		while (s.Length < len) s = "0" + s;
		return s;
	}
	
}
