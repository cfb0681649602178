/*
 * Queues a message view with two queue skips and a framed chat console, then appends a six-line
 * exchange and the other party's quit to that console. The console is queued before it is filled,
 * and its lines play in the order they are added; no next-level view is queued here.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class WeAreBack : ConsoleScriptBase
{
    void Start()
    {
        APPmessage message = new APPmessage().SetQueueSkips(2);
        SHGUI.current.AddViewToQueue(message);

        APPscrollconsole chat = new APPscrollconsole();
        chat.ShowChatFrames();
        SHGUI.current.AddViewToQueue(chat);

        chat.AddOtherMessage("", "I think we've just found our exploit.");
        chat.AddMyMessage("", "Choosing the host in the beginning? That was amazing. I wish I could do this more than once.");
        chat.AddOtherMessage("on", "My thoughts exactly. If we include it in our crack we can take them on anytime. And I mean physically.");
        chat.AddMyMessage("", "Like in real life? You want to go live?");
        chat.AddOtherMessage("on", "Yeah. I'll switch it on so that you can use it anytime. Practise a bit and we storm their HQ.");
        chat.AddMyMessage("", "Awesome! My body is ready.");

        chat.AddOtherQuit();
    }

    void Update()
    {
    }
}
