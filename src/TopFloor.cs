/*
 * Queues a message view and then a framed chat console, and fills that console with a four-line
 * exchange that ends with the other party quitting; no next-level view is queued here.
 */
using UnityEngine;

public class TopFloor : ConsoleScriptBase
{
    void Start()
    {
        APPmessage message = new APPmessage().SetQueueSkips(2);
        SHGUI.current.AddViewToQueue(message);

        APPscrollconsole chat = new APPscrollconsole();
        chat.ShowChatFrames();
        SHGUI.current.AddViewToQueue(chat);

        chat.AddOtherMessage("", "It's the top floor. CEO's sitting in the last room.");
        chat.AddMyMessage("", "He must be shitting his pants now. They didn't think we'll get this far.");
        chat.AddOtherMessage("on", "Yeah! Show him what we've got.");
        chat.AddMyMessage("", "We'll stop it once and for all!");
        chat.AddOtherQuit();
    }

    void Update()
    {
    }
}
