/*
 * Queues the scene before the storm on the Tower. It adds a menu with a hint and a queue-pop
 * subview, a message, and a framed chat where both sides agree to strike. A second menu with the
 * same hint follows, then a fresh console for the hacking ending and a next-level view.
 */
using UnityEngine;

public class LetsGo : ConsoleScriptBase
{
	private void Start()
	{
		SHGUIcommanderview shguicommanderview = this.AddMenuWithExploitSuggestion("We're ready to storm the Tower.", 0.7f, false, null, null, 1f);
		shguicommanderview.AddSubView(new SHGUIqueuepop(0f));
		APPmessage app = new APPmessage().SetQueueSkips(2);
		SHGUI.current.AddViewToQueue(app);
		APPscrollconsole appscrollconsole = new APPscrollconsole();
		appscrollconsole.ShowChatFrames();
		SHGUI.current.AddViewToQueue(appscrollconsole);
		appscrollconsole.AddOtherMessage(string.Empty, "The hack works? Got used to it?");
		appscrollconsole.AddMyMessage(string.Empty, "Getting the hang of it. I'm ready for more.");
		appscrollconsole.AddOtherMessage("on", "Then let's hit the Tower. We strike down their CEO and they'll be helpless.");
		appscrollconsole.AddMyMessage(string.Empty, "Right! Plug me in and we'll show them who's the boss.");
		appscrollconsole.AddOtherQuit();
		// The returned view is dropped, but another piOsMenu component is still added to this
		// object.
		this.AddMenuWithExploitSuggestion("We're ready to storm the Tower.", 4f, false, null, null, 1f);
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
