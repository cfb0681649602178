/*
 * Runs an intermission. It builds a menu with a queue-pop subview and a message whose dismissal
 * stores the current level as last played and saves it if it is the highest. It then queues a
 * framed chat, a second menu marked as updated with a transfer note, a console for the hacking
 * ending, and a next-level view.
 */
using UnityEngine;

public class EveryoneGetsSomethingDifferent : ConsoleScriptBase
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
		SHGUI.current.AddViewToQueue(appmessage);
		APPscrollconsole appscrollconsole = new APPscrollconsole();
		appscrollconsole.ShowChatFrames();
		SHGUI.current.AddViewToQueue(appscrollconsole);
		appscrollconsole.AddOtherMessage(string.Empty, "EveryoneGetsSomethingDifferent.01.WHAT_DID_YOU_THINK".T());
		appscrollconsole.AddMyMessage(string.Empty, "EveryoneGetsSomethingDifferent.02.THE_IDEA_WAS_COOL_BUT_I_M_NOT".T());
		appscrollconsole.AddOtherMessage(string.Empty, "EveryoneGetsSomethingDifferent.03.LOL_AWESOME".T());
		appscrollconsole.AddOtherMessage(string.Empty, "EveryoneGetsSomethingDifferent.04.EVERYONE_GETS_SOMETHING_DIFFERENT".T());
		appscrollconsole.AddOtherMessage(string.Empty, "EveryoneGetsSomethingDifferent.05.IT_S_CRAZY".T());
		appscrollconsole.AddMyMessage(string.Empty, "EveryoneGetsSomethingDifferent.06.I_GUESS".T());
		appscrollconsole.AddOtherMessage(string.Empty, "EveryoneGetsSomethingDifferent.07.".T());
		appscrollconsole.AddMyMessage(string.Empty, "EveryoneGetsSomethingDifferent.08.IT_GLITCHED_AT_THE_END_SAID_UNAUTHORIZED".T());
		appscrollconsole.AddOtherMessage(string.Empty, "EveryoneGetsSomethingDifferent.09.HA_YUP_THEY_JUST_UPDATED_THE_CRACK".T());
		appscrollconsole.AddOtherQuit();
		// Both menu helpers run inside Start, so a saved ID of 4 becomes 5 after the first call
		// and 6 after this one. This menu also shows the update notification, and its first button
		// is marked downloadable.
		SHGUIcommanderview shguicommanderview2 = this.AddSimplerMenuForIntermissionsWithUpdate();
		shguicommanderview2.AddTransferInfo("EveryoneGetsSomethingDifferent.10.GRAB_THE_UPDATE_SHOULD_SOLVE_ALL".T());
		APPscrollconsole view = new APPscrollconsole();
		SHGUI.current.AddViewToQueue(view);
		// The new console is passed in, but the hacking ending itself queues a long-tunnel
		// next-level view.
		base.AddHackingEnding(view, false);
		SHGUI.current.AddViewToQueue(new APPnextlevel(string.Empty));
	}

	private void Update()
	{
	}
}
