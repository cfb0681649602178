/*
 * Queues the exam scene. It adds a menu with a queue-pop subview and a message, then a framed chat
 * in which the other side answers in red-coded lines. After that come a second menu, a fresh
 * console for the hacking ending, and a next-level view.
 */
using UnityEngine;

public class FinalExam : ConsoleScriptBase
{
	private void Start()
	{
		SHGUIcommanderview shguicommanderview = this.AddMenuWithExploitSuggestion("We have to get back and stop them! Use \"H4CK.exe\" to log in again.", 0.7f, false, null, null, 1f);
		shguicommanderview.AddSubView(new SHGUIqueuepop(0f));
		APPmessage app = new APPmessage().SetQueueSkips(2);
		SHGUI.current.AddViewToQueue(app);
		APPscrollconsole appscrollconsole = new APPscrollconsole();
		appscrollconsole.ShowChatFrames();
		SHGUI.current.AddViewToQueue(appscrollconsole);
		appscrollconsole.AddMyMessage(string.Empty, "Man, I've had the crasiest ride of my life! They let me test this \"Hotswitch\" thing and it is awesome!");
		// A message with only a control code, so the other side shows no text here.
		appscrollconsole.AddOtherMessage("on", "^W7");
		appscrollconsole.AddMyMessage(string.Empty, "Hey, you there?");
		appscrollconsole.AddOtherMessage("on", "^Fr^Cr^M3YOUR FIREND WON'T ANSWER YOU ANYMORE.");
		appscrollconsole.AddMyMessage(string.Empty, "What did you do to him?");
		appscrollconsole.AddOtherMessage("on", "^Fr^Cr^M3WE DON'T WANT ANYTHING TO DISTRACT YOU.");
		appscrollconsole.AddMyMessage(string.Empty, "I understand.");
		appscrollconsole.AddOtherMessage("on", "^Fr^Cr^M3GOOD. WE HAVE A CHALLENGE FOR YOU. PROVE YOUR WORTH AND MAYBE YOU'LL BECOME ONE OF US.");
		appscrollconsole.AddOtherQuit();
		// The returned view is dropped, but the helper still adds a piOsMenu component to this
		// object.
		this.AddMenuWithExploitSuggestion("\"H4CK.exe\" is your new crack. Try it out.", 4f, false, null, null, 1f);
		// The variable is reused for a new frameless console; the chat console stays in the queue.
		appscrollconsole = new APPscrollconsole();
		SHGUI.current.AddViewToQueue(appscrollconsole);
		base.AddHackingEnding(appscrollconsole, false);
		SHGUI.current.AddViewToQueue(new APPnextlevel(string.Empty));
	}

	private void Update()
	{
	}
}
