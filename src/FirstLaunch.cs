/*
 * Runs the opening sequence. It queues a boot screen, a menu with an empty allowed-tag list, a
 * message, and a skippable framed chat in which the friend introduces the crack. A second menu
 * follows that gets tag 1 plus the saved tags, with a transfer note. Update counts frames down
 * from 5 and queues the long-tunnel next-level view on the fifth frame, after Start has filled the
 * queue.
 */
using UnityEngine;

public class FirstLaunch : ConsoleScriptBase
{
	private SHGUIcommanderview createdViewWithPopup;

	private APPingamepopup launchNotification;

	/// <summary>
	/// This is the frame countdown used by Update. It is never reset, so it reaches zero only once.
	/// </summary>
	private int counter = 5;

	private void Start()
	{
		SHGUI.current.AddViewToQueue(new APPbootscreen(false));
		// An empty list is passed here, not null, so this first menu gets no allowed tags from the
		// caller.
		SHGUIcommanderview shguicommanderview = this.AddMenuWithExploitSuggestion("EveryoneGetsSomethingDifferent.01.UPDATING_SUPERHOT_EXE_V0_51".T(), 0.1f, false, new System.Collections.Generic.List<int>(), null, 1f);
		shguicommanderview.AddSubView(new SHGUIqueuepop(0f));
		APPmessage app = new APPmessage().SetQueueSkips(1);
		SHGUI.current.AddViewToQueue(app);
		APPscrollconsole appscrollconsole = new APPscrollconsole();
		appscrollconsole.ShowChatFrames();
		appscrollconsole.skippable = true;
		SHGUI.current.AddViewToQueue(appscrollconsole);
		appscrollconsole.AddOtherMessage(string.Empty, "FirstLaunch.01.YOU_PLAYING_SUPERHOT_YET_I_VE".T());
		appscrollconsole.AddMyMessage(string.Empty, "FirstLaunch.02.NO_IDEA_WHAT_YOU_RE_TALKING_ABOUT".T());
		appscrollconsole.AddOtherMessage(string.Empty, "FirstLaunch.03.SUPERHOT_EXE".T());
		appscrollconsole.AddOtherMessage(string.Empty, "FirstLaunch.04.IT_S_A_CRACK".T());
		appscrollconsole.AddOtherMessage(string.Empty, "FirstLaunch.05.LETS_YOU_LOG_INTO_THIS_COMPANY".T());
		appscrollconsole.AddMyMessage(string.Empty, "FirstLaunch.06.SICK_HOW".T());
		appscrollconsole.AddOtherMessage(string.Empty, "FirstLaunch.07.TOO_HARD_TO_DESCRIBE_JUST_PLAY".T());
		appscrollconsole.AddOtherMessage(string.Empty, "FirstLaunch.08.I_LL_SEND_YOU_THE_FILES".T());
		appscrollconsole.AddOtherMessage(string.Empty, "FirstLaunch.09.RUN_SUPERHOT_EXE_AND_IT_SHOULD".T());
		appscrollconsole.AddOtherQuit();
		// Both lists start at tag 1 and receive the same saved tags, so every allowed tag is also
		// downloaded. Saved tags {3, 7} give {1, 3, 7} in both lists.
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>
		{
			1
		};
		System.Collections.Generic.List<int> list2 = new System.Collections.Generic.List<int>
		{
			1
		};
		System.Collections.Generic.List<int> tags = SaveManager.Instance.GetTags();
		if (tags != null)
		{
			for (int i = 0; i < tags.Count; i++)
			{
				list.Add(tags[i]);
				list2.Add(tags[i]);
			}
		}
		SHGUIcommanderview shguicommanderview2 = this.AddMenuWithExploitSuggestion("EveryoneGetsSomethingDifferent.01.UPDATING_SUPERHOT_EXE_V0_51".T(), 0.1f, false, list, list2, 1f);
		shguicommanderview2.AddTransferInfo("FirstLaunch.10.M_SENDING_YOU_THE_FILES_CHECK".T());
	}

	private void Update()
	{
		this.counter--;
		// The equality test fires on the fifth Update only (5 to 4, 3, 2, 1, 0). After that the
		// counter keeps going below zero.
		if (this.counter == 0)
		{
			APPscrollconsole apPscrollconsole = new APPscrollconsole();
			SHGUI.current.AddViewToQueue(new APPnextlevel("INTERtunnelsInLong"));
		}
	}
}
