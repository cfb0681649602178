/*
 * Shows the "credits" ASCII art in a credit console, one art line per message after a leading
 * empty one. The view closes itself once that console is gone or starts fading out, or when Escape
 * is pressed.
 */
using System;
using UnityEngine;

public class APPcreditsfinal : SHGUIview
{
	APPcreditconsole console;

    public APPcreditsfinal()
    {
        console = new APPcreditconsole();
		string[] creditLines = SHGUI.current.GetASCIIartByName("credits").Split('\n');
		console.isMenuCredits = true;

		console.AddMessageToDisplay(string.Empty);

		for (int i = 0; i < creditLines.Length; i++)
		{
			console.AddMessageToDisplay(creditLines[i]);
		}
		console.mute = true;
		console.center = false;
		console.allowTutorial = false;
		// All settings are applied before the console is added as a subview.
		console.SetStartIndex(15);


        AddSubView(console);
    }

	public override void Update ()
	{
		base.Update ();

		// Polled every frame; the fadingOut check stops Kill from being called again once this
		// view is already fading.
		if (console == null || console.fadingOut)
		{
			if (!this.fadingOut)
			{
				this.Kill();
			}
		}
	}

    public override void ReactToInputKeyboard(SHGUIinput key)
    {
        base.ReactToInputKeyboard(key);
        if (key == SHGUIinput.esc)
        {
            Kill();
        }
    }

    public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
    {
        base.ReactToInputMouse(x, y, clicked, scroll);
    }
}
