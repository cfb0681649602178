/*
 * Pause overlay drawn as a "debug.break()" box. It removes the base app's instruction line and
 * frame and shows hints centered on screen. Esc fades it out and restarts the level if the player
 * is dying or dead, while Enter loads the SHMenu scene.
 */
using Assets.Scripts;
using InControl;
using UnityEngine;

public class APPPause : SHGUIappbase
{
	private int lastCursorX;

	private int lastCursorY;

	private int width = 78;

	private int height = 22;

	public APPPause()
		: base(string.Empty, true)
	{
		APPINSTRUCTION.Kill();
		children.Remove(APPINSTRUCTION);
		SHGUIview sHGUIview = new SHGUIview();
		string text;
		// Only the keyboard/mouse device gets the fixed hint; any other device shows the names of
		// its Start and Action1 controls.
		if (InputManager.ActiveDevice.Name == "Keyboard/Mouse")
		{
			text = "  ENTER to disconnect";
		}
		else
		{
			text = string.Empty;
			text = text + string.Empty + InputManager.ActiveDevice.GetControl(InputControlType.Start).Handle + " to resume\n";
			text = text + string.Empty + InputManager.ActiveDevice.Action1.Handle + " to break";
		}
		SHGUItext sHGUItext = new SHGUItext(text, 1, 2, 'w', false);
		// The box is centered on the longest hint line.
		sHGUIview.x = SHGUI.current.resolutionX / 2 - sHGUItext.GetLongestLineLength() / 2 - 1;
		sHGUIview.y = 8;
		sHGUIview.allowCursorDraw = false;
		sHGUIview.AddSubView(sHGUItext);
		sHGUIview.AddSubView(new SHGUIframe(0, 0, 25, 4, 'w'));
		sHGUIview.AddSubView(new SHGUItext("debug.break()", 2, 0, 'w', false));
		sHGUIview.AddSubView(new SHGUItext("press ESC to resume", 22, 4, 'w', false).GoFromRight());
		AddSubView(sHGUIview);
		APPFRAME.Kill();
	}

	public override void OnEnter()
	{
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (fadingOut)
		{
			return;
		}
		if (key == SHGUIinput.esc)
		{
			// Esc during fade-in does not start the fade-out, but the restart check below still
			// runs.
			if (!fadingIn)
			{
				fadingOut = true;
			}
			if (PlayerActions.CURRENT.state == PlayerState.Dying || PlayerActions.CURRENT.state == PlayerState.Dead)
			{
				LevelSetup.RestartLevel();
			}
		}
		if (key == SHGUIinput.enter)
		{
			// Enter loads the menu scene even while the overlay is fading in.
			Application.LoadLevel("SHMenu");
		}
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (!fadingOut)
		{
			lastCursorX = x;
			lastCursorY = y;
		}
	}

	public override void Update()
	{
		// The frame is moved to the top before the base update on every frame.
		MoveFrameToTop();
		base.Update();
	}

	public override void Redraw(int offx, int offy)
	{
		base.Redraw(offx, offy);
	}
}
