/*
 * Runs the sequence of menu, message view, framed chat, second menu and hacking ending through the
 * SHGUI queue. Each of the two menu calls is given an exploit hint, and the chat holds two lines
 * from the other party followed by a quit.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class OneOfUsStub : ConsoleScriptBase
{
    void Start()
    {
        SHGUIcommanderview cmdv = AddMenuWithExploitSuggestion("We have to get back and stop them! Use \"H4CK.exe\" to log in again.");
        cmdv.AddSubView(new SHGUIqueuepop());

        APPmessage message = new APPmessage().SetQueueSkips(2);
        SHGUI.current.AddViewToQueue(message);

        APPscrollconsole chat = new APPscrollconsole();
        chat.ShowChatFrames();
        SHGUI.current.AddViewToQueue(chat);

        chat.AddOtherMessage("", "HERE IS AN ANIMATION OF PLAYER'S BRAIN BEING DELETED AND TRANSITION TO CREDITS");
        chat.AddOtherMessage("on", "^W7");

        chat.AddOtherQuit();

        AddMenuWithExploitSuggestion("\"H4CK.exe\" is your new crack. Try it out.", 4);

        APPscrollconsole secondView = new APPscrollconsole();
        SHGUI.current.AddViewToQueue(secondView);

        // AddHackingEnding receives the second console, so its entries go to the view queued just
        // above, after the second menu.
        AddHackingEnding(secondView);

        SHGUI.current.AddViewToQueue(new APPnextlevel(""));
    }

    void Update()
    {
    }
}
