/*
 * A one-choice list picker. A subclass fills description and options and sets selected in its
 * constructor, then calls InitializeMultipleSelector to lay out the text, a red highlight bar and
 * an X marker. Up and down move the highlight, Enter makes it the selection and calls
 * OptionSelectedCallback, and Esc or any click pops the view.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class APPMultipleOptionSelector : SHGUIview
{
	public List<string> options;

	public string description;

	private SHGUItext descriptionText;

	private SHGUItext optionsText;

	private SHGUIrect highliter;

	private SHGUItext selector;

	private int optionCount;

	public int highlighted;

	public int selected;

	public APPMultipleOptionSelector()
	{
		Init();
		options = new List<string>();
		dontDrawViewsBelow = false;
	}

	public void InitializeMultipleSelector()
	{
		// Lines are limited to 32 columns: the description wraps and is capped at four lines,
		// while option lines are cut.
		int num = 32;
		x = 27;
		y = 1;
		// The count is fixed here, so options added afterwards cannot be reached with the arrow
		// keys.
		optionCount = options.Count;
		StringBuilder stringBuilder = new StringBuilder();
		foreach (string option in options)
		{
			stringBuilder.Append("[ ] ");
			stringBuilder.Append(option);
			stringBuilder.Append('\n');
		}
		highliter = new SHGUIrect(0, 1, 32, 1, 'r', '█', 1);
		AddSubView(highliter);
		descriptionText = new SHGUItext(description, 0, 0, 'w', false).BreakTextForLineLength(num).CutTextForMaxLines(4);
		AddSubView(descriptionText);
		// Options start on the first row below the description, whatever its line count.
		optionsText = new SHGUItext(stringBuilder.ToString(), 0, descriptionText.CountLines(), 'w', false).CutTextForLineLength(num);
		AddSubView(optionsText);
		selector = new SHGUItext("X", 1, 0, 'w', false);
		AddSubView(selector);
		drawMe();
	}

	private void drawMe()
	{
		highliter.starty = 1 + highlighted;
		highliter.endy = 1 + highlighted;
		// The X marker sits on the selected option's row, offset by the description's lines.
		selector.y = selected + descriptionText.CountLines();
	}

	public virtual void OptionSelectedCallback(int option)
	{
		Debug.Log("option selection not overriden by selector class!");
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (!fadingOut)
		{
			if (key == SHGUIinput.esc)
			{
				SHGUI.current.PopView();
			}
			// The bounds keep highlighted within 0..optionCount-1; with no options it stays at 0.
			if (key == SHGUIinput.down && highlighted < optionCount - 1)
			{
				highlighted++;
			}
			if (key == SHGUIinput.up && highlighted > 0)
			{
				highlighted--;
			}
			if (key == SHGUIinput.enter)
			{
				selected = highlighted;
				// selected is updated before the callback, so overrides can read or overwrite it.
				OptionSelectedCallback(selected);
			}
			drawMe();
		}
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (!fadingOut && clicked)
		{
			SHGUI.current.PopView();
		}
	}
}
