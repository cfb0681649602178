using UnityEngine;

//an app on the whole screen: a frame at the screen's edge, the app's name on the top edge and its
//instructions on the bottom edge; with closeOnEsc, esc closes it

public class SHGUIappbase : SHGUIview {

	public SHGUIview APPFRAME;
	public SHGUIview APPLABEL;
	public SHGUIview APPINSTRUCTION;

	bool closeOnEsc;

	public SHGUIappbase(string title = "", bool closeOnEsc = false)
	{
		Init();
		this.closeOnEsc = closeOnEsc;
		int right = SHGUI.current.resolutionX - 1;
		int bottom = SHGUI.current.resolutionY - 1;
		APPFRAME = AddSubView(new SHGUIframe(0, 0, right, bottom, 'z'));
		APPLABEL = AddSubView(new SHGUItext(title, 2, 0, 'w', false));
		APPINSTRUCTION = AddSubView(new SHGUItext(LocalizationManager.Instance.GetLocalized("CANCEL_INPUT"), right - 2, bottom, 'z', false).GoFromRight());
		APPINSTRUCTION.hidden = !closeOnEsc;
	}

	//draws the frame, label and instructions, for apps that draw the rest themselves
	public void RedrawAppGui(int offx, int offy)
	{
		APPFRAME.Redraw(x + offx, y + offy);
		APPLABEL.Redraw(x + offx, y + offy);
		APPINSTRUCTION.Redraw(x + offx, y + offy);
	}

	//puts the frame, label and instructions over the views added after them
	public void MoveFrameToTop()
	{
		SHGUIview[] gui = { APPFRAME, APPLABEL, APPINSTRUCTION };
		for (int i = 0; i < gui.Length; i++) {
			if (children.Remove(gui[i]))
				children.Add(gui[i]);
		}
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (closeOnEsc && key == SHGUIinput.esc && !fadingOut)
			Kill();
		base.ReactToInputKeyboard(key);
	}
}
