/*
 * Runs a red-toned intermission. A menu with a queue-pop subview comes first. A red message
 * follows, with three restrict instructions, whose dismissal stores the current level as last
 * played and saves it if highest. Then come a framed chat that ends with the player's quit and
 * three custom skip messages, a second intermission menu, a console for the hacking ending, and a
 * next-level view.
 */
using UnityEngine;

public class JustStop : ConsoleScriptBase
{
	private void Start()
	{
		// This call moves the saved "lastPlayedLevel" forward by one ID.
		SHGUIcommanderview shguicommanderview = this.AddSimplerMenuForIntermissions();
		shguicommanderview.AddSubView(new SHGUIqueuepop(0f));
		APPmessage appmessage = new APPmessage().SetQueueSkips(1);
		appmessage.OnDismiss = delegate()
		{
			// Replaces whatever the menu helpers stored with the level currently loaded.
			SaveManager.Instance.SetValue("lastPlayedLevel", LevelSetup.CurrentLevelInfo);
			LevelSetup.SaveIfHighest(LevelSetup.CurrentLevelInfo);
		};
		appmessage.AddRestrictInstruction("WE-SHOULD-TALK");
		appmessage.AddRestrictInstruction("UNACCEPTABLE");
		appmessage.AddRestrictInstruction("REPLY");
		appmessage.SetRed();
		SHGUI.current.AddViewToQueue(appmessage);
		APPscrollconsole appscrollconsole = new APPscrollconsole();
		appscrollconsole.ShowChatFrames();
		SHGUI.current.AddViewToQueue(appscrollconsole);
		appscrollconsole.AddOtherMessage(string.Empty, "JustStop.01.YOU_DO_REALIZE_NOW_THAT_IT_S_NOT".T());
		appscrollconsole.AddMyMessage(string.Empty, "JustStop.02.I_GET_THE_MESSAGE".T());
		appscrollconsole.AddWait(1f);
		// Holds only a red frame, a red color and a wait code, so this turn from the other side
		// has no text.
		appscrollconsole.AddOtherMessage(string.Empty, "^Fr^Cr^W4");
		appscrollconsole.AddMyMessage(string.Empty, "JustStop.04.I_DIDN_T_KNOW".T());
		appscrollconsole.AddWait(0.75f);
		appscrollconsole.AddMyMessage(string.Empty, "JustStop.05.I_M_SORRY".T());
		appscrollconsole.AddWait(0.75f);
		appscrollconsole.AddOtherMessage(string.Empty, "JustStop.06.WE_KNOW_YOU_ARE_NOT_DON_T_LET".T());
		appscrollconsole.AddMyMessage(string.Empty, "JustStop.07.I_WON_T".T());
		appscrollconsole.AddOtherMessage(string.Empty, "JustStop.08.SAY_THE_EXACT_WORDS".T());
		appscrollconsole.AddMyMessage(string.Empty, "JustStop.09.I_WON_T_LAUNCH_SUPERHOT_EXE_AGAIN".T());
		appscrollconsole.AddOtherMessage(string.Empty, "JustStop.10.GOOD".T());
		appscrollconsole.AddMyQuit();
		// The skip messages are attached to the chat console after the quit entry.
		appscrollconsole.AddCustomSkipMessage("JustStop.05.HEAR_ME".T());
		appscrollconsole.AddCustomSkipMessage("JustStop.06.IT_S_FOR_YOUR_OWN_GOOD".T());
		appscrollconsole.AddCustomSkipMessage("JustStop.07.DON_T_PANIC".T());
		// The result is dropped, but the call still moves the saved level forward again: a saved
		// ID of 4 becomes 5 after the first menu and 6 here.
		SHGUIcommanderview shguicommanderview2 = this.AddSimplerMenuForIntermissions();
		APPscrollconsole view = new APPscrollconsole();
		SHGUI.current.AddViewToQueue(view);
		base.AddHackingEnding(view, false);
		SHGUI.current.AddViewToQueue(new APPnextlevel(string.Empty));
	}

	private void Update()
	{
	}
}
