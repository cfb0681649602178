/*
 * Shows multi-line text centered on screen, with each line kept at full visibility regardless of
 * the view's fade, and sets startTime and timeToDie to 0.4 per line of text.
 */
using System.Collections.Generic;
using UnityEngine;

public class APPstandardlevelintro : SHGUItempview {

	List<SHGUItext> views;

	public APPstandardlevelintro(string text) : base(0){
		string[] lines = text.Split ('\n');
		views = new List<SHGUItext>();
		SHGUIview windowView = new SHGUIview ();
		AddSubView (windowView);

		for (int j = 0; j < lines.Length; j++) {
			// Each line is shifted left by half its length so it centers on the window's x; a
			// 9-character line starts at -4.
			var check = new SHGUItext (lines[j], -(lines [j].Length / 2), j);
			windowView.AddSubView (check);
			views.Add (check);
		}	
		windowView.x = SHGUI.current.resolutionX / 2;
		// Moving up by half the line count makes the block straddle the vertical middle.
		windowView.y = SHGUI.current.resolutionY / 2 - lines.Length / 2;


		allowCursorDraw = false;
		startTime = lines.Length * 0.4f;
		timeToDie = lines.Length * 0.4f;

	}

	public override void FadeUpdate (float inSpeedMulti = 1, float outSpeedMulti = 1)
	{
		base.FadeUpdate (inSpeedMulti,outSpeedMulti);
		for (int j = 0; j < views.Count; j++) {
			// Runs after the base update so each line's fade is reset to 1 every frame.
			views [j].fade = 1;
		}
	}

	public override void ReactToInputKeyboard (SHGUIinput key)
	{
		if (fadingOut) {
			return;
		}
	}

	public override void ReactToInputMouse (int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (fadingOut) {
			return;
		}
		if (clicked) {
		}
	}

}
