/*
 * Shows a fixed recap text as prompter lines held for 5 s after finishing. It then adds a piOsMenu
 * component to this object and force-starts it with the exploit entry hidden and the play-last
 * entry shown.
 */
using UnityEngine;

public class BetaEnding : MonoBehaviour {

	
	void Start () {
		string recap = "^M3And yet^W1...^M1 After being thrown out by|the SUPERHOT system,^W1 you come back.|What did you expect?^W9|You think it's some kind of a^M3 game?|^W6|^M0OF COURSE IT IS!^M1^W9 But it's not complete ^M3YET.||Stay tuned for the epic conclusion of|the SUPERHOT story!||Coming in 2015.||In the meantime, check out the endless mode|and play around with the gameplay modifiers.||Thank you for your support!||Press ESC for menu.";
		var prompterlines = new APPprompterlines(recap);
		prompterlines.endingDelay = 5f;
		SHGUI.current.AddViewToQueue (prompterlines);
		var menu = this.gameObject.AddComponent<piOsMenu> ();
		menu.dontShowExploit = true;
		menu.dontShowPlayLast = false;
		menu.ForceStart (true);
	}
	
	void Update () {
	
	}
}
