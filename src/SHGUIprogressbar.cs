using UnityEngine;

//a bar of length cells filled to currentProgress (0..1), in a frame, with a label on the frame's top
//edge and a second label after the bar

public class SHGUIprogressbar : SHGUIview {

	public float currentProgress;

	public SHGUIview frame;
	public SHGUItext labelView;
	SHGUItext suffixView;

	int length;
	//colour and character pairs: filled cells, empty cells, the last filled cell
	string style = "w█z░w█";

	public SHGUIprogressbar(int X, int Y, int length, string label, string suffix)
	{
		Init();
		x = X;
		y = Y;
		this.length = length;

		frame = AddSubView(new SHGUIframe(-1, -1, length, 1, 'z'));
		labelView = AddSubView(new SHGUItext(label, 1, -1, 'w', false)) as SHGUItext;
		suffixView = AddSubView(new SHGUItext(suffix, length + 1, 0, 'w', false)) as SHGUItext;
	}

	public SHGUIprogressbar SetFrameHidden(bool hidden)
	{
		frame.hidden = hidden;
		return this;
	}

	public SHGUIprogressbar SetStyle(string style)
	{
		this.style = style;
		return this;
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
			return;

		int filled = Mathf.Clamp((int)(currentProgress * length), 0, length);
		for (int i = 0; i < length; i++) {
			if (fade < 1f && Random.value >= fade)
				continue;
			int s = (i >= filled) ? 2 : (i == filled - 1) ? 4 : 0;
			SHGUI.current.SetPixelFront(style[s + 1], x + offx + i, y + offy, style[s]);
		}

		base.Redraw(offx, offy);
	}
}
