/*
 * Queues only a message and a framed chat. In the chat the other side, in red-coded lines,
 * declares the player a failure and offers a new program. No menu, hacking ending or next-level
 * view is queued in this scene.
 */
using UnityEngine;

public class HolyGrail : ConsoleScriptBase
{
	private void Start()
	{
		APPmessage app = new APPmessage().SetQueueSkips(2);
		SHGUI.current.AddViewToQueue(app);
		APPscrollconsole appscrollconsole = new APPscrollconsole();
		appscrollconsole.ShowChatFrames();
		SHGUI.current.AddViewToQueue(appscrollconsole);
		appscrollconsole.AddOtherMessage(string.Empty, "^Fr^Cr^M3YOU HAVE FAILED");
		appscrollconsole.AddMyMessage(string.Empty, "What's happening. I can't move. Why can't I restart?");
		appscrollconsole.AddOtherMessage("on", "^Fr^Cr^M3YOU ARE TOO WEAK. TOO EASY TO CONTROL. YOU'RE OF NO USE TO US.");
		appscrollconsole.AddMyMessage(string.Empty, "What are you talking about? I almost had this guy. Let me try one more time.");
		appscrollconsole.AddOtherMessage("on", "^Fr^Cr^M3WE CAN HELP YOU. GIVE YOU MORE POWER. YOU COULD \"PLAY\" AS MUCH AS YOU'D LIKE.");
		appscrollconsole.AddMyMessage(string.Empty, "Sounds cool. Hit me.");
		appscrollconsole.AddOtherMessage("on", "^Fr^Cr^M3YOU'LL RECEIVE A NEW PROGRAM. ONCE YOU USE IT THERE'S NO TURNING BACK.");
		// A zero-delay empty line comes before the other side leaves the chat.
		appscrollconsole.AddEmptyLine(0f);
		appscrollconsole.AddOtherQuit();
	}

	private void Update()
	{
	}
}
