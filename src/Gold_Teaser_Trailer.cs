/*
 * Queues a teaser. It adds a menu with a red hint and a queue-pop subview, a message set to red,
 * and a short framed chat with three custom skip messages on that console. A second menu follows,
 * then a fresh console for the hacking ending and a next-level view.
 */
using UnityEngine;

public class Gold_Teaser_Trailer : ConsoleScriptBase
{
	private void Start()
	{
		SHGUIcommanderview shguicommanderview = this.AddMenuWithExploitSuggestion("^Fr^Cr^M1YOU AREN'T VERY SMART. ^W2QUIT ^W2YOU STILL CAN.", 0.1f, false, null, null, 1f);
		shguicommanderview.AddSubView(new SHGUIqueuepop(0f));
		APPmessage appmessage = new APPmessage().SetQueueSkips(2);
		appmessage.SetRed();
		SHGUI.current.AddViewToQueue(appmessage);
		APPscrollconsole appscrollconsole = new APPscrollconsole();
		appscrollconsole.ShowChatFrames();
		SHGUI.current.AddViewToQueue(appscrollconsole);
		appscrollconsole.AddMyMessage("USERNAME", "LAZY ASS DEVELOPERS!!!11^W2 WHEN WILL IT COME OUT!?");
		appscrollconsole.AddOtherMessage("USERNAME", "^Fr^Cr^M226.^W202.^W22016^W2");
		appscrollconsole.AddMyQuit();
		// These three skip messages are attached to the chat console after its quit entry.
		appscrollconsole.AddCustomSkipMessage("HEAR-ME");
		appscrollconsole.AddCustomSkipMessage("IT'S-FOR-YOUR-OWN-GOOD");
		appscrollconsole.AddCustomSkipMessage("DON'T-PANIC");
		this.AddMenuWithExploitSuggestion(string.Empty, 4f, false, null, null, 1f);
		// A new frameless console replaces the chat console in the variable; the old one stays
		// queued.
		appscrollconsole = new APPscrollconsole();
		SHGUI.current.AddViewToQueue(appscrollconsole);
		base.AddHackingEnding(appscrollconsole, false);
		SHGUI.current.AddViewToQueue(new APPnextlevel(string.Empty));
	}

	private void Update()
	{
	}
}
