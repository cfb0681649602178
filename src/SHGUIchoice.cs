/*
 * Shows a question in a framed box centred on column x, with yes and no answer rows below it. The
 * arrow keys move a highlight between the two rows and Enter confirms the highlighted one. Enter
 * runs the action set through SetOnYes or SetOnNo, or a built-in default when none was set.
 */
using System;

public class SHGUIchoice : SHGUIview {
	
	private string						questionString					= string.Empty;

	private SHGUItext 					yesView;
	private SHGUItext 					noView;
	private SHGUItext 					questionView;
	private SHGUIrect 					backgroundView;
	private SHGUIrect 					answerBgView;
	private SHGUIframe 					answerFrame;
	private SHGUIframe 					frameView;

	/// <summary>
	/// Index of the highlighted answer, 0 for yes and 1 for no, clamped to that range after every
	/// key.
	/// </summary>
	private int							highlightPosition;

	private Action 						CustomOnYes;
	private Action 						CustomOnNo;

	public SHGUIchoice(string question, int x = 32, int y = 10) {
		questionString = question;

		// Pushes the answer rows below the question box, so with 3 yes sits at y + 5 and no at y +
		// 6.
		var yOffset = 3;

		// Centres on x by integer halving: a 10-character question at x = 32 starts at column 26.
		questionView = new SHGUItext(question, x - (question.Length / 2) - 1, y, 'r');
		yesView = new SHGUItext("SHGUIchoice.01.YES".T(), x - 2, y + 2 + yOffset, 'w');
		noView = new SHGUItext("SHGUIchoice.02.NO".T(), x - 2, y + 3 + yOffset, 'w');

		backgroundView = new SHGUIrect(x - (question.Length / 2) - 2, y, x + (question.Length / 2), y);
		frameView = new SHGUIframe(x - (question.Length / 2) - 3, y - 1, x + (question.Length / 2) + 1, y + 1, 'r');

		answerBgView = new SHGUIrect(x - (question.Length / 2) - 2, y + 2 + yOffset, x + (question.Length / 2), y + yOffset + 3);
		answerFrame = new SHGUIframe(x - (question.Length / 2) - 2, y + 2 + yOffset - 1, x + (question.Length / 2), y + yOffset + 4, 'z');

		AddSubView(frameView);
		AddSubView(backgroundView);
		AddSubView(answerBgView);
		AddSubView(answerFrame);
		AddSubView(questionView);
		AddSubView(yesView);
		AddSubView(noView);
	}

	public override void Update() {
		base.Update();
	}

	public override void Redraw(int offx, int offy) {
		base.Redraw (offx, offy);

		for (int i = 0; i < questionString.Length; i++) {
			// Lays red blocks as wide as the question, starting at its column, on the yes row
			// offset by the highlight index.
			SHGUI.current.SetPixelBack('█', questionView.x + i, yesView.y + highlightPosition, 'r');
		}
	}

	public override void ReactToInputKeyboard (SHGUIinput key)
	{
		// Enter is handled before the arrow keys, so it acts on the row that was highlighted
		// before this key.
		if (key == SHGUIinput.enter) {
			if (highlightPosition == 0) {
				if (CustomOnYes == null) Kill(); else CustomOnYes();
			}
			else if (highlightPosition == 1) {
				// With no custom action, closes at once, stores a menu start value and launches
				// the SHMenu app.
				if (CustomOnNo == null) {
					KillInstant();
					SaveManager.Instance.SetValue("menuStartInterpolator", "TerminalIn");
					SHGUI.current.LaunchLevelAppTunnels("SHMenu", false, 1f);
				} else CustomOnNo();
			}
		}

		if (key == SHGUIinput.down) {
			highlightPosition++;
		}
		if (key == SHGUIinput.up) {
			highlightPosition--;
		}

		if (highlightPosition > 1) {
			highlightPosition = 1;
		}
		if (highlightPosition <0 ) {
			highlightPosition = 0;
		}
		
		base.ReactToInputKeyboard (key);
	}

	/// <summary>
	/// Returns this so calls can be chained after construction.
	/// </summary>
	public SHGUIchoice SetOnYes(Action action) {
		CustomOnYes = action;
		return this;
	}
	
	public SHGUIchoice SetOnNo(Action action) {
		CustomOnNo = action;
		return this;
	}

}
