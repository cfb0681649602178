using System;
using System.Text;
using UnityEngine;

//types its input out character by character, like a person at a terminal. Codes in the input:
//^Cx colour x from here on, ^Fx frame colour x (read by the chat window around it), ^Mn and ^mn
//typing speed (^M0 normal, higher ^M slower; higher ^m faster), ^Wn a wait of n half seconds, ^wn a
//wait of n tenths of a second, '|' or '\n' a new line; other codes are skipped

public class SHGUIprompter : SHGUItext {

	string input = string.Empty;
	int inputIndex;
	bool withCodes;

	StringBuilder typed = new StringBuilder();
	StringBuilder typedColors = new StringBuilder();
	char currentColor;

	const float defaultCharDelay = 0.03f;
	float charDelay = defaultCharDelay;
	float timer;

	//the typing speed as ^M sets it: 0 normal, higher is slower
	public int writingSpeed {
		get { return Mathf.RoundToInt(charDelay / defaultCharDelay) - 1; }
		set { charDelay = defaultCharDelay * (1 + value); }
	}

	public int maxLineLength;
	public bool muteSounds;
	public char frameColor = ' ';

	//called for every character typed
	public Action thisConsoleCallback;

	public SHGUIprompter(int X, int Y, char Col)
		: base(string.Empty, X, Y, Col, false)
	{
		currentColor = Col;
		maxLineLength = SHGUI.current.resolutionX;
	}

	public void SetInput(string input, bool withCodes)
	{
		this.input = input ?? string.Empty;
		this.withCodes = withCodes;
		inputIndex = 0;
		timer = 0f;
		charDelay = defaultCharDelay;
		currentColor = color;
		typed.Length = 0;
		typedColors.Length = 0;
		text = string.Empty;
	}

	public bool IsAlmostFinished()
	{
		return inputIndex >= input.Length;
	}

	public bool IsFinished()
	{
		return IsAlmostFinished() && timer <= 0f;
	}

	public void ResetCurrentCharDelay()
	{
		timer = 0f;
	}

	public override void Update()
	{
		base.Update();

		if (fadingOut)
			return;

		timer -= Time.unscaledDeltaTime;
		while (timer <= 0f && !IsAlmostFinished()) {
			UpdateConsole(false);
		}
		if (IsAlmostFinished() && timer < 0f)
			timer = 0f;
	}

	//reads the next step of the input; fast skips the waits and the typing delay
	public void UpdateConsole(bool fast)
	{
		if (IsAlmostFinished())
			return;

		char c = input[inputIndex];
		if (withCodes && c == '^' && inputIndex + 1 < input.Length) {
			ReadCode(fast);
			return;
		}

		inputIndex++;
		if (c == '|' || c == '\n') {
			typed.Append('\n');
			typedColors.Append('\n');
		} else {
			typed.Append(c);
			typedColors.Append(currentColor);
			WrapLastLine();
			if (thisConsoleCallback != null)
				thisConsoleCallback();
			if (!muteSounds && c != ' ')
				AudioManager.Instance.PlayCursorSound();
		}
		text = typed.ToString();
		if (!fast)
			timer += charDelay;
	}

	void ReadCode(bool fast)
	{
		char code = input[inputIndex + 1];
		char arg = (inputIndex + 2 < input.Length) ? input[inputIndex + 2] : '0';
		int digit = char.IsDigit(arg) ? arg - '0' : 0;
		inputIndex += 2;

		switch (code) {
		case 'C': currentColor = arg; inputIndex++; break;
		case 'F': frameColor = arg; inputIndex++; break;
		case 'M': writingSpeed = digit; inputIndex++; break;
		case 'm': charDelay = defaultCharDelay * (10 - digit) / 5f; inputIndex++; break;
		case 'W':
			if (!fast)
				timer += digit * 0.5f;
			inputIndex++;
			break;
		case 'w':
			if (!fast)
				timer += digit * 0.1f;
			inputIndex++;
			break;
		}
	}

	//moves the last word of a line longer than maxLineLength to a new line
	void WrapLastLine()
	{
		string all = typed.ToString();
		int lineStart = all.LastIndexOf('\n') + 1;
		if (all.Length - lineStart <= maxLineLength)
			return;

		int space = all.LastIndexOf(' ', all.Length - 1, all.Length - lineStart);
		if (space > lineStart) {
			typed[space] = '\n';
			typedColors[space] = '\n';
		} else {
			typed.Insert(all.Length - 1, '\n');
			typedColors.Insert(all.Length - 1, '\n');
		}
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
			return;

		int cx = 0;
		int cy = 0;
		for (int i = 0; i < typed.Length; i++) {
			char c = typed[i];
			if (c == '\n') {
				cx = 0;
				cy++;
				continue;
			}
			if ((c != ' ' || DrawSpaces) && (fade >= 1f || UnityEngine.Random.value < fade)) {
				SHGUI.current.SetPixelFront(c, x + offx + cx, y + offy + cy, typedColors[i]);
				if (backColor != ' ')
					SHGUI.current.SetPixelBack('█', x + offx + cx, y + offy + cy, backColor);
			}
			cx++;
		}

		for (int i = 0; i < children.Count; i++) {
			children[i].Redraw(x + offx, y + offy);
		}
	}
}
