/*
 * Wraps another view so that its text prompters can be sped up, and holds the popup text and
 * canvas used for skip popups. The setters return this so they can be chained.
 */
using UnityEngine;
using UnityEngine.UI;

public class SHGUIfastforwarder : SHGUIview {

	SHGUIview viewToFastForward;
	SHGUIscrambrect canvasForPopups;
	string popupText;

	float popupRemovalWait = -1;
	float popupAddWait = -1;

	/// <summary>
	/// Walks the view tree depth first, and for each prompter runs up to three console steps and
	/// one Update, stopping early once it is almost finished or fading out.
	/// </summary>
	void ForwardAllPrompters(SHGUIview v)
	{
		for (int i = 0; i < v.children.Count; i++) {
			SHGUIview c = v.children[i];
			if(c is SHGUIprompter)
			{
				SHGUIprompter p = c as SHGUIprompter;
				p.PunchIn(1f);
				for (int j = 0; j < 3; j++) {
					if(!p.IsAlmostFinished() && !p.fadingOut)
					{
						p.UpdateConsole(true);
					}
				}
				if(!p.IsAlmostFinished() && !p.fadingOut)
				{
					p.Update();
				}
			}
			ForwardAllPrompters(c);
		}
	}

	public SHGUIfastforwarder SetStandardSkipPopups()
	{
		popupText = "FASTFORWARD";
		return this;
	}

	/// <summary>
	/// Replaces the text set by SetStandardSkipPopups, since both write the same field.
	/// </summary>
	public SHGUIfastforwarder AddSkipPopupText(string text)
	{
		popupText = text;
		return this;
	}

	public SHGUIfastforwarder SetViewToFastForward(SHGUIview v)
	{
		viewToFastForward = v;
		return this;
	}

	public SHGUIfastforwarder SetCanvasForPopups(SHGUIscrambrect v)
	{
		canvasForPopups = v;
		return this;
	}

	/// <summary>
	/// Empty override, so base updating does not run for this view or its children.
	/// </summary>
	public override void Update ()
	{
	}

	string GetRandomText()
	{
		return popupText;
	}
}
