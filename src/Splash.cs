/*
 * Queues the splash view and then a next-level view, in that order.
 */
using UnityEngine;

public class Splash : ConsoleScriptBase
{
    void Start()
    {
        SHGUI.current.AddViewToQueue(new APPsplash());

        SHGUI.current.AddViewToQueue(new APPnextlevel(""));
    }

    void Update()
    {
    }
}
