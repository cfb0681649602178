/// <summary>
/// Shows a fixed piece of dialogue through a prompter. The app closes on Esc, Enter or any mouse
/// click, and it ignores input while it fades out.
/// </summary>
public class APPprompter : SHGUIview
{
	public APPprompter()
	{
		SHGUIprompter prompt = AddSubView(new SHGUIprompter(1, 1, 'w')) as SHGUIprompter;
		prompt.SetInput("What did you see? Everybody gets something different.\nThere was this car crash and shooting, then I was a jail guard and all the cells started opening, prisoners running at me. I shot them.\nMan, I know this jail. I was the one who opened the cells!\nSo it's like co-op?\nI'm not sure. I just got this thing from a friend. I'm going back in, bye.\nMe too, see ya.\n", true);
		// Lines wrap 10 columns short of the screen width.
		prompt.maxLineLength = SHGUI.current.resolutionX - 10;
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		// Input is ignored once fading has begun, so a second key press cannot call Kill again.
		if (fadingOut)
			return;

		if (key == SHGUIinput.esc)
		{
			Kill();
		}
		if (key == SHGUIinput.enter)
		{
			Kill();
		}
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (fadingOut)
			return;

		if (clicked)
		{
			Kill();
		}
	}
}
