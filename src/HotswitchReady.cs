/*
 * Queues the scene where the hack is announced. It adds a menu with a hint and a queue-pop
 * subview, a message, and a framed chat about the ready hack. A second menu follows, then a fresh
 * console for the hacking ending and a next-level view.
 */
using UnityEngine;

public class HotswitchReady : ConsoleScriptBase
{
	private void Start()
	{
		SHGUIcommanderview shguicommanderview = this.AddMenuWithExploitSuggestion("\"Hotswitch\" hack is ready. Log in and I'll show you.", 0.7f, false, null, null, 1f);
		shguicommanderview.AddSubView(new SHGUIqueuepop(0f));
		APPmessage app = new APPmessage().SetQueueSkips(2);
		SHGUI.current.AddViewToQueue(app);
		APPscrollconsole appscrollconsole = new APPscrollconsole();
		appscrollconsole.ShowChatFrames();
		SHGUI.current.AddViewToQueue(appscrollconsole);
		appscrollconsole.AddOtherMessage(string.Empty, "We've got it!");
		appscrollconsole.AddMyMessage(string.Empty, "Already? That was fast.");
		// The inline wait code inside the text pauses partway through the line.
		appscrollconsole.AddOtherMessage("on", "It took me two days... You've got any sleep at all? ^W5Whatever, I don't even want to know. \"Hotswitch\" hack is ready.");
		appscrollconsole.AddMyMessage(string.Empty, "How does it work?");
		appscrollconsole.AddOtherMessage("on", "Log in. ^W5I'll show you everything.");
		appscrollconsole.AddOtherQuit();
		// The returned view is dropped, but a second piOsMenu component is still added to this
		// object.
		this.AddMenuWithExploitSuggestion("Log in and test it yourself.", 4f, false, null, null, 1f);
		// A new frameless console replaces the chat console in the variable; the chat one stays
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
