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
		char arg;
		float delayFactor, wait;
		inputIndex += ReadCode(input, inputIndex, out arg, out delayFactor, out wait);
		if (code == 'C')
			currentColor = arg;
		if (code == 'F')
			frameColor = arg;
		if (delayFactor > 0f)
			charDelay = defaultCharDelay * delayFactor;
		if (!fast)
			timer += wait;
	}

	//reads the code at input[index] ('^' and a letter): returns how many characters it takes, and
	//gives its argument, the factor of the typing delay that ^M and ^m set (else 0) and the wait
	//that ^W and ^w ask (else 0)
	public static int ReadCode(string input, int index, out char arg, out float delayFactor, out float wait)
	{
		char code = input[index + 1];
		arg = (index + 2 < input.Length) ? input[index + 2] : '0';
		int digit = char.IsDigit(arg) ? arg - '0' : 0;
		delayFactor = code == 'M' ? 1 + digit : code == 'm' ? (10 - digit) / 5f : 0f;
		wait = code == 'W' ? digit * 0.5f : code == 'w' ? digit * 0.1f : 0f;
		return "CFMmWw".IndexOf(code) >= 0 ? 3 : 2;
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
