/*
 * Shows a fullscreen "Incoming Message" through the base helper, queues a framed chat console
 * holding a four-line exchange and the player's quit, and then queues a next-level view.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class WhatNow : ConsoleScriptBase
{
    void Start()
    {
        FullscreenMessage("Incoming Message");

        APPscrollconsole chat = new APPscrollconsole();
        chat.ShowChatFrames();
        SHGUI.current.AddViewToQueue(chat);

        chat.AddOtherMessage("on", "Hey dude, you've got a minute?");
        chat.AddMyMessage("asksdjas;kj", "No. Can't you see I'm playing? Why do keep nagging me?");
        chat.AddOtherMessage("on", "I just wanted to see how're you doing, maybe offer some insight.");
        chat.AddMyMessage("asksdjas;kj", "Thanks. Don't need it. Bye.");

        chat.AddMyQuit();
        SHGUI.current.AddViewToQueue(new APPnextlevel(""));
    }

    void Update()
    {
    }
}
