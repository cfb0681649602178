using UnityEngine;

//a text typed line by line ('|' starts a line) in the middle of the screen; it closes endingDelay
//seconds after it is typed, or on esc

public class APPprompterlines : SHGUIview {

	public float endingDelay = 1f;

	protected SHGUIprompter prompter;

	public APPprompterlines(string text)
	{
		Init();
		allowCursorDraw = false;
		string[] lines = text.Split('|');
		int longest = 0;
		for (int i = 0; i < lines.Length; i++) {
			longest = Mathf.Max(longest, lines[i].Length);
		}
		prompter = new SHGUIprompter(SHGUI.current.resolutionX / 2 - longest / 2, SHGUI.current.resolutionY / 2 - lines.Length / 2, 'w');
		prompter.SetInput(text, true);
		AddSubView(prompter);
	}

	public override void Update()
	{
		base.Update();

		if (fadingOut || !prompter.IsFinished())
			return;
		endingDelay -= Time.unscaledDeltaTime;
		if (endingDelay < 0f)
			Kill();
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (key == SHGUIinput.esc && !fadingOut)
			Kill();
	}
}
