/*
 * Queues a menu with a queue-pop subview, an "ERROR" message with zero queue skips, and an empty
 * console. The short-tunnel next-level view comes next, followed by a plain next-level view.
 */
using UnityEngine;

public class MenuAfterCorridor : ConsoleScriptBase
{
	private void Start()
	{
		SHGUIcommanderview shguicommanderview = this.AddMenuWithExploitSuggestion(string.Empty, 0.1f, false, null, null, 1f);
		shguicommanderview.AddSubView(new SHGUIqueuepop(0f));
		APPErrorMessage app = new APPErrorMessage("ERROR").SetQueueSkips(0);
		SHGUI.current.AddViewToQueue(app);
		APPscrollconsole view = new APPscrollconsole();
		SHGUI.current.AddViewToQueue(view);
		base.AddNextNevelWithTunnels(true);
		SHGUI.current.AddViewToQueue(new APPnextlevel(string.Empty));
	}

	private void Update()
	{
	}
}
