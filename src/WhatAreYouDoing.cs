/*
 * Queues an "INCOMING MESSAGE" view set to one queue skip and a framed chat console, then fills
 * the console with a seven-line exchange and the other party's quit.
 */
using UnityEngine;

public class WhatAreYouDoing : ConsoleScriptBase
{
    void Start()
    {
        APPmessage message = new APPmessage("INCOMING MESSAGE").SetQueueSkips(1);
        SHGUI.current.AddViewToQueue(message);

        APPscrollconsole chat = new APPscrollconsole();
        chat.ShowChatFrames();
        SHGUI.current.AddViewToQueue(chat);

        chat.AddOtherMessage("", "^Fr^M2^CrTHAT IS ENOUGH.");
        chat.AddMyMessage("", "Why? You told me I can use the system. What's this all about?");
        chat.AddOtherMessage("on", "^Fr^M2^CrYOU DO REALISE THAT'S NOT OUR HQ YOU'RE STORMING?");
        chat.AddMyMessage("", "I'm not stupid you know. I get it. You choose the places I go to. You would't send me to destroy your own building.");
        chat.AddOtherMessage("on", "^Fr^M2^CrYOU DO NOT CARE WHERE YOU ARE. YOU DO NOT CARE WHO YOU KILL.");
        chat.AddMyMessage("", "Listen. I'm not really into this whole plot thing. I just want to shoot some red guys. You're going to let me do my thing or what?");
        chat.AddOtherMessage("on", "^Fr^M2^CrWE'LL SEE IF YOU ARE TRULY READY. REACH THE TOP. KILL THE CEO. YOU'LL BE REWARDED.");
        // Set after the lines are added and before the quit entry, this gives the console the
        // maximum fade-out speed.
        chat.overrideFadeOutSpeed = float.MaxValue;
        chat.AddOtherQuit();

        // The tunnel gets direction true, timeout 15 and maximum fade-in speed, the same settings
        // used in Tower00.
        AppLoadingTunnel t = new AppLoadingTunnel();
        t.direction = true;
        t.timeout = 15;
        t.overrideFadeInSpeed = float.MaxValue;
    }

    void Update()
    {
    }
}
