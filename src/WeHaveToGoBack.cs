/*
 * Runs the sequence of menu, message view, chat, second menu and hacking ending through the SHGUI
 * queue. The first menu, created with no arguments, carries a queue-pop subview. The message view
 * and framed chat follow, and the chat gets an eight-line exchange and a quit. After that, a
 * second menu, a fresh console passed to AddHackingEnding, and the next-level view are queued.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class WeHaveToGoBack : ConsoleScriptBase
{
    void Start()
    {
        SHGUIcommanderview cmdv = AddMenuWithExploitSuggestion();
        cmdv.AddSubView(new SHGUIqueuepop());

        APPmessage message = new APPmessage().SetQueueSkips(2);
        SHGUI.current.AddViewToQueue(message);

        APPscrollconsole chat = new APPscrollconsole();
        chat.ShowChatFrames();
        SHGUI.current.AddViewToQueue(chat);

        chat.AddOtherMessage("on", "You ok man? You've been gone for days. I'm kinda worried about you.");
        chat.AddMyMessage("", "Is this chat safe?");
        chat.AddOtherMessage("on", "Yeah, of course.");
        chat.AddMyMessage("", "They're watching me. The Devs are watching me and they won't let me get back into the game.");
        chat.AddOtherMessage("on", "You must've pissed them off.");
        chat.AddMyMessage("", "Maybe. I don't know. Whatever. They can't just ban me like that. I have a right to play that game. Can you get me back in?");
        chat.AddOtherMessage("on", "I couldn't access new levels since last week. Those bastards locked me out too. But I can try connecting you directly to their system. Maybe you'll find some exploits there.");
        chat.AddMyMessage("", "Sounds great. Hit me.");

        chat.AddOtherQuit();

        // The returned menu is discarded here, so this second menu gets no SHGUIqueuepop subview.
        AddMenuWithExploitSuggestion("I changed some paths in \"Superhot.exe\". Use it like laways.", 4);

        APPscrollconsole secondView = new APPscrollconsole();
        SHGUI.current.AddViewToQueue(secondView);

        AddHackingEnding(secondView);

        SHGUI.current.AddViewToQueue(new APPnextlevel(""));
    }

    void Update()
    {
    }
}
