/*
 * Builds a fixed queue of console views that are shown in turn: a menu with a queue-pop subview,
 * an announcement, a chat-framed scroll console, a second menu, a login console with the hacking
 * ending, and a next-level view.
 */
using UnityEngine;

public class ASCIIMusicVideo : ConsoleScriptBase {

	void Start () {
		SHGUIcommanderview commanderView =
		AddMenuWithExploitSuggestion(
			"We have to get back and stop them! Use \"H4CK.exe\" to log in again.", 0.7f);
		commanderView.AddSubView(new SHGUIqueuepop());

		APPmessage announcement = new APPmessage().SetQueueSkips(2);
		SHGUI.current.AddViewToQueue(announcement);

		APPscrollconsole lineByLineConsole = new APPscrollconsole();
		lineByLineConsole.ShowChatFrames();
		SHGUI.current.AddViewToQueue(lineByLineConsole);

		lineByLineConsole.AddOtherMessage(string.Empty, "NOW ASCII MUSIC VIDEO PLAYS THAT " +
			"CONNECTS JUMPING INTO SERVER WITH LANDING IN HACKER ROOM ENDING. BRAIN COPYING " +
			"PART WITH THE FLOATING CABLE IS SHOWN.");
		lineByLineConsole.AddOtherMessage("on", @"^W7");
		lineByLineConsole.AddOtherQuit();

		AddMenuWithExploitSuggestion(
			"\"H4CK.exe\" is your new crack. Try it out.", 4f);
		APPscrollconsole loginConsole = new APPscrollconsole();
		SHGUI.current.AddViewToQueue(loginConsole);
		// The hacking ending is added to loginConsole after it is queued, so the queued instance
		// is the one that carries that content.
		AddHackingEnding(loginConsole);
		SHGUI.current.AddViewToQueue(new APPnextlevel());
	}
	void Update () {

	}
}
