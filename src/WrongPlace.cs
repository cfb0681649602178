/*
 * Queues an intermission whose chat text is hard-coded English rather than localized keys. In
 * order it queues an exploit-suggestion menu, a message, a chat between the player and "on", a
 * second exploit menu, a hacking console and the next-level view.
 */
using Utilities;
using UnityEngine;
using Utilities.CameraEffects;

public class WrongPlace : ConsoleScriptBase
{
    void Start()
    {
        var messagewindowxd = AddMenuWithExploitSuggestion("I connected to the wrong channel. I'll keep looking for the right one, you just stay connected.", 0.7f);
        messagewindowxd.AddSubView(new SHGUIqueuepop());
        // No OnDismiss handler is set here, so dismissing this message saves no level progress.
        var message = new APPmessage().SetQueueSkips(2);
        SHGUI.current.AddViewToQueue(message);
        
        var console = new APPscrollconsole();
        console.ShowChatFrames();
        SHGUI.current.AddViewToQueue(console);
        
        console.AddOtherMessage(string.Empty, "It worked?");

        console.AddMyMessage(string.Empty, "Kinda. I landed in the system but it looked different. Everything was empty and quiet. No enemies, no guns.");

        console.AddOtherMessage("on", "I must have connected to the wrong channel. It's a mess in here.");

        console.AddMyMessage(string.Empty, "I'll try again and you keep looking for the proper one.");

        console.AddOtherMessage("on", "Ok but you might land in some strange places.");

        console.AddMyMessage(string.Empty, "Doesn't matter. Keep switching the channels, do what you have to. I don't mind. Just hook me up.");

        // The chat ends with AddOtherQuit, so the other side closes the conversation.
        console.AddOtherQuit();

        AddMenuWithExploitSuggestion("I'll keep connecting you to different channels.", 4);

        var hackconsole = new APPscrollconsole();
        SHGUI.current.AddViewToQueue(hackconsole);

        AddHackingEnding(hackconsole, false);

        SHGUI.current.AddViewToQueue(new APPnextlevel(""));
    }

    void Update()
    {
    }
}
