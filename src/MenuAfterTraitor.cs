/*
 * Queues, in order, a menu from the base class carrying a queue-pop subview, an "ERROR" message
 * set to zero queue skips, an empty scroll console, the tunnel steps from AddNextNevelWithTunnels,
 * and a next-level view.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class MenuAfterTraitor : ConsoleScriptBase
{
    void Start()
    {
        SHGUIcommanderview cmdv = AddMenuWithExploitSuggestion("", 0.1f);
        cmdv.AddSubView(new SHGUIqueuepop());

        APPErrorMessage errorMessage = new APPErrorMessage("ERROR").SetQueueSkips(0);
        SHGUI.current.AddViewToQueue(errorMessage);

        APPscrollconsole chat = new APPscrollconsole();
        SHGUI.current.AddViewToQueue(chat);

        AddNextNevelWithTunnels();

        SHGUI.current.AddViewToQueue(new APPnextlevel(""));
    }

    void Update()
    {
    }
}
