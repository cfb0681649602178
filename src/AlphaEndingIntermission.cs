/*
 * Shows a closing text view on top of SHGUI when the scene starts. On the listed button presses it
 * clears the subtitle, unlocks the next level and launches SHMenu.
 */
using UnityEngine;
using InControl;

public class AlphaEndingIntermission : MonoBehaviour {

	float time = 0;
	bool pressed = false;


	void Start () {
		string msg = "";

		APPE3Ending ending = new APPE3Ending ("Thanks for playing the SUPERHOT E3 demo.^W3|It's just a first taste of the game.^W3|More is coming soon. In 2015.^W3||In the meantime - check out the endless mode^W3|and have fun with gameplay modifiers.^W3||Press [B] for menu.");

		SHGUI.current.AddViewOnTop (ending);
		SHGUI.current.FadeNoiseLoop (0.1f,0f,true,true);
	}
	
	void Update () {
		// Counts unscaled seconds, which keep advancing even when the game's time scale is zero.
		time += Time.unscaledDeltaTime;
		// Any of the back button, right bumper or a press of the right trigger leaves for the
		// menu.
		if (InputManager.ActiveDevice.GetControl(InputControlType.Action2).WasPressed || InputManager.ActiveDevice.RightBumper.WasPressed || InputManager.ActiveDevice.RightTrigger.WasPressed) {

			TextManager.THIS.ShowSubtitle(string.Empty);
			
			// The level is unlocked before SHMenu is launched.
			LevelSetup.UnlockNextLevel();
			
			SHGUI.current.LaunchLevelViaApp("SHMenu");
		}
	}
}
