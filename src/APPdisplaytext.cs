/*
 * Lets the user type a line on screen with a blinking block cursor and, on Enter, sends it to
 * TextManager for a quick display. Typing pauses and the field hides while TextManager is showing
 * text, and Escape or a backtick closes the view. Update does all the work: it waits on
 * TextManager, collects Input.inputString, applies backspaces, looks for Enter, then redraws the
 * field centered.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Assets.Scripts.Utilities.Replays;
using SHReplays;
using Assets.Scripts.Utilities;


public class APPdisplaytext: SHGUIview
{
	string inputCommand = string.Empty;
	bool exit = false;
	/// <summary>
	/// Seconds left before the field reappears once TextManager is clean again.
	/// </summary>
	float reapearDelay = 0;

    public APPdisplaytext()
    {
		inputCommand = string.Empty;
		textField = this.AddSubView(new SHGUItext(string.Empty, SHGUI.current.GetCenterX(string.Empty), SHGUI.current.GetCenterY(), 'F', false)) as SHGUItext;
    }

	public override void Update ()
	{
		base.Update ();

		// While TextManager is not clean, the field stays hidden and the 0.4 s countdown is
		// re-armed every frame, so the countdown only runs once TextManager is clean.
		if (!TextManager.THIS.IsClean ()) {
			reapearDelay = 0.4f;
			this.textField.hidden = true;
			return;
		}

		reapearDelay -= Time.unscaledDeltaTime;
		if (reapearDelay < 0) this.textField.hidden = false;
		else return;

		bool doDisplay = false;
		if (Input.inputString.Length > 0) {
			inputCommand += Input.inputString;
		}

		// Each '\b' deletes itself and the character before it, so "ab\b" becomes "a". A leading
		// '\b' with nothing before it removes only itself, and i-- keeps the index on the
		// character that moves into place.
		for (int i = 0; i < inputCommand.Length; i++) {
			if (inputCommand [i].Equals ('\b')) {
				inputCommand = inputCommand.Remove (i--, 1);
				if (i >= 0) {
					inputCommand = inputCommand.Remove (i--, 1);
				}
			}
		}

		// Text from Enter onward is dropped and a display is requested; a backtick before any
		// Enter flags exit.
		for (int i = 0; i < inputCommand.Length; i++) {
			if (inputCommand [i].Equals ('\r')) {
				inputCommand = inputCommand.Remove (i, inputCommand.Length - i);
				doDisplay = true;
				break;
			}
			else if (inputCommand [i].Equals ('`'))
			{
				exit = true;
			}
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			exit = true;
		}

		if (exit) {
			this.Kill ();
			Input.ResetInputAxes();
			return;
		}

		// The sine of 10 t changes sign every pi/10 s, about 0.31 s, which gives the cursor its
		// blink.
		string currentCursor = Mathf.Sin (Time.realtimeSinceStartup * 10) > 0 ? "█" : string.Empty;
		this.textField.text = this.inputCommand + currentCursor;
		// Centered on the typed text alone, so the blinking cursor does not shift it.
		this.textField.x = SHGUI.current.GetCenterX (this.inputCommand);

		if (doDisplay) {
			TextManager.DisplayQuick ("S>|" + this.inputCommand + "|S>", 0.4f);
		}

		// Unity's input axes are reset after every frame that gets this far, as they also are on
		// exit.
		Input.ResetInputAxes ();
	}

	SHGUItext textField;


	public override void Redraw (int offx, int offy)
	{
		base.Redraw (offx, offy);
	}
}
