/*
 * Plays a scripted chat, then a second menu and a hacking ending, by appending views to the SHGUI
 * queue in the order they should appear. The chat console is queued before its lines are added, so
 * the messages go to a view already in the queue. The second menu, a second console and the
 * next-level view follow after the chat's quit entry.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class NotEvenMad : ConsoleScriptBase
{
    void Start()
    {
        SHGUIcommanderview cmdv = AddMenuWithExploitSuggestion("hh");
        cmdv.AddSubView(new SHGUIqueuepop());

        APPmessage message = new APPmessage().SetQueueSkips(2);
        SHGUI.current.AddViewToQueue(message);

        APPscrollconsole chat = new APPscrollconsole();
        chat.ShowChatFrames();
        SHGUI.current.AddViewToQueue(chat);

        chat.AddOtherMessage("", "^Fr^Cr^M3YOUR PERSISTANCE IS ASTOUNDING.");
        chat.AddMyMessage("", "I want to play the game. Nothing more.");
        chat.AddOtherMessage("on", "^Fr^Cr^M3THEN^w6 WE WILL LET YOU USE THE SYSTEM. EVEN MAKE YOU A ^w2\"BETA\"^w2 TESTER OF OUR NEW FEATURE. ^w9IF YOU'RE WILLING TO TAKE A RISK. ");
        chat.AddMyMessage("", "Tell me more.");
        chat.AddOtherMessage("on", "^Fr^Cr^M3DO YOU WANT IT?");
        chat.AddMyMessage("", "I don't even know what it is! What's the risk? Am I the only one who's testing it? How does it work?");
        chat.AddOtherMessage("on", "^Fr^Cr^M3YOU ARE NOT IN A POSITION TO ASK QUESTIONS.^w9 DO YOU WANT IT?");
        chat.AddMyMessage("", "Yes. I do. Just connect me already.");
        chat.AddOtherQuit();

        // This call passes 4 as a second argument and drops the returned view, so unlike the first
        // menu it gets no SHGUIqueuepop subview.
        AddMenuWithExploitSuggestion("nnn", 4);

        APPscrollconsole secondView = new APPscrollconsole();
        SHGUI.current.AddViewToQueue(secondView);

        AddHackingEnding(secondView);

        SHGUI.current.AddViewToQueue(new APPnextlevel(""));
    }

    void Update()
    {
    }
}
