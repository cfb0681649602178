/*
 * Wraps a prompter in a frame resized to the typed text every Update, so the bubble grows as
 * characters appear. A non-interactive bubble calls Finish once typing ends; an interactive one
 * waits for a key in ReactToInputKeyboard. Finish sets finished, which SHGUIchatpositioner reads,
 * and calls onFinished.
 */
using System;
using UnityEngine;

//a chat bubble: a frame that grows around a prompter typing the message, with an optional label on
//the top edge; an interactive one waits for a key once typed (a key before that types it all at once)

public class SHGUIguruchatwindow : SHGUIview {

	public SHGUIprompter textElement;
	public SHGUIframe frameElement;
	SHGUItext labelElement;
	SHGUItext instructionsElement;

	public string message = string.Empty;
	public int width;
	public int height;
	public int desiredWidth = 22;

	public bool showInstructions = true;
	public bool finished;
	public bool DontKillOnFadeOut;

	bool interactive;
	SHAlign align = SHAlign.Left;
	Action onFinished;

	public SHGUIguruchatwindow(Action onFinished = null)
	{
		Init();
		this.onFinished = onFinished;
		textElement = new SHGUIprompter(1, 1, 'w');
		AddSubView(textElement);
		labelElement = new SHGUItext(string.Empty, 2, 0, 'w', false);
		instructionsElement = new SHGUItext(LocalizationManager.Instance.GetLocalized("press any key"), 0, 0, 'z', false).GoFromRight();
		instructionsElement.hidden = true;
		RebuildFrame();
	}

	public SHGUIguruchatwindow SetContent(string content)
	{
		message = content;
		textElement.SetInput(content, true);
		finished = false;
		return this;
	}

	public SHGUIguruchatwindow SetWidth(int width)
	{
		desiredWidth = width;
		return this;
	}

	public SHGUIguruchatwindow SetLabel(string label)
	{
		labelElement.text = label;
		return this;
	}

	public SHGUIguruchatwindow SetAlign(SHAlign align)
	{
		this.align = align;
		return this;
	}

	public SHGUIguruchatwindow SetInteractive()
	{
		interactive = true;
		return this;
	}

	public SHGUIprompter GetPrompter()
	{
		return textElement;
	}

	//shows the whole message at once
	public void ShowInstantPunchIn()
	{
		// fast steps skip waits and delays, so this loop consumes the whole input in one call.
		while (!textElement.IsAlmostFinished()) {
			textElement.UpdateConsole(true);
		}
		PunchIn(1f);
		textElement.PunchIn(1f);
	}

	public override void FadeUpdate(float inSpeedMulti = 1, float outSpeedMulti = 1)
	{
		base.FadeUpdate(inSpeedMulti, outSpeedMulti);
		if (DontKillOnFadeOut)
			remove = false;
	}

	public override void Update()
	{
		base.Update();

		// the text wraps two cells narrower than desiredWidth, leaving room for the frame's sides;
		// the default 22 gives 20.
		textElement.maxLineLength = Mathf.Max(1, desiredWidth - 2);
		if (textElement.frameColor != ' ' && frameElement.color != textElement.frameColor)
			frameElement.SetColor(textElement.frameColor);

		int textWidth = textElement.GetLongestLineLength();
		// a 12-character line under a 15-character label gives max(12, 17) + 2 = 19.
		int newWidth = Mathf.Max(textWidth, labelElement.text.Length + 2) + 2;
		int newHeight = textElement.CountLines() + 2;
		// the frame is only rebuilt when the size changes, since RebuildFrame makes a new
		// SHGUIframe.
		if (newWidth != width || newHeight != height) {
			width = newWidth;
			height = newHeight;
			RebuildFrame();
		}

		if (align == SHAlign.Center)
			textElement.x = 1 + (width - 2 - textWidth) / 2;
		else if (align == SHAlign.Right)
			textElement.x = width - 1 - textWidth;
		else
			textElement.x = 1;

		bool typed = textElement.IsFinished();
		instructionsElement.hidden = !(interactive && typed && showInstructions);
		instructionsElement.x = width - 1;
		instructionsElement.y = height - 1;
		if (typed && !interactive && !finished)
			Finish();
	}

	void Finish()
	{
		finished = true;
		if (onFinished != null)
			onFinished();
	}

	//a new frame of the new size, with the old one's colour and hidden mark
	void RebuildFrame()
	{
		// the call from the constructor has no frame yet and takes the window's colour; later
		// calls keep a colour set by ^F.
		char frameColor = (frameElement != null) ? frameElement.color : color;
		bool frameHidden = frameElement != null && frameElement.hidden;
		if (frameElement != null)
			children.Remove(frameElement);
		frameElement = new SHGUIframe(0, 0, Mathf.Max(1, width - 1), Mathf.Max(1, height - 1), frameColor);
		frameElement.fade = fade;
		frameElement.hidden = frameHidden;
		children.Remove(labelElement);
		children.Remove(instructionsElement);
		// the frame goes to the bottom and the label and instructions are re-added after it, so
		// they draw over its edges.
		AddSubViewBottom(frameElement);
		AddSubView(labelElement);
		AddSubView(instructionsElement);
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
			return;

		// blanks the inside first so nothing behind shows through gaps in the text.
		for (int i = x + offx + 1; i < x + offx + width - 1; i++) {
			for (int j = y + offy + 1; j < y + offy + height - 1; j++) {
				SHGUI.current.SetPixelFront(' ', i, j, 'w');
			}
		}
		base.Redraw(offx, offy);
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (!interactive || fadingOut || (key != SHGUIinput.enter && key != SHGUIinput.any))
			return;

		// a key while typing only completes the text and clears the pending delay so IsFinished
		// holds; the next key finishes.
		if (!textElement.IsFinished()) {
			ShowInstantPunchIn();
			textElement.ResetCurrentCharDelay();
		} else if (!finished) {
			Finish();
		}
	}
}
