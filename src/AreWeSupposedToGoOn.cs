/// <summary>
/// Queues an intermission that plays in queue order: a simple menu, a message, a scripted chat log,
/// a second menu with update and transfer info, a tunnel-free next-level transition, and a
/// next-level app. The message's dismiss callback flags the first menu to show the exploit-updated
/// notification. It also records this level as last played and saves it if it is the highest, so
/// progress is stored once the player gets past the message. The chat lines are appended after the
/// chat is queued, which works because the chat only shows when the queue reaches it, and the log
/// ends with the player quitting.
/// </summary>
public class AreWeSupposedToGoOn : ConsoleScriptBase
{
		void Start ()
		{
				SHGUIcommanderview menu = AddSimplerMenuForIntermissions ();
				menu.AddSubView (new SHGUIqueuepop (0f));

				var message = new APPmessage ().SetQueueSkips (1);
				message.OnDismiss = () =>
				{
						menu.ShowExploitUpdatedNotification = true;
					SaveManager.Instance.SetValue("lastPlayedLevel", LevelSetup.CurrentLevelInfo);
						LevelSetup.SaveIfHighest(LevelSetup.CurrentLevelInfo);
				};
				SHGUI.current.AddViewToQueue (message);

				var chat = new APPscrollconsole ();
				chat.ShowChatFrames();
				SHGUI.current.AddViewToQueue (chat);
				chat.AddOtherMessage ("", LocalizationAccessHelperExtensions.T ("AreWeSupposedToGoOn.02.I_WANT_TO_PLAY_ANY_LUCK_WITH_THE"));
				chat.AddMyMessage ("", LocalizationAccessHelperExtensions.T ("AreWeSupposedToGoOn.03.SOMETHING_WEIRD_HAPPENED_I_THINK"));
				chat.AddMyMessageChatOverride ("", LocalizationAccessHelperExtensions.T ("AreWeSupposedToGoOn.04.YOU_DON_T_WANT_THE_PASSWORD_THE"));
				chat.AddOtherMessage ("", LocalizationAccessHelperExtensions.T ("AreWeSupposedToGoOn.05.IT_S_BEEN_BROKEN_FROM_THE_BEGINNING"));
				chat.AddMyMessage ("", LocalizationAccessHelperExtensions.T ("AreWeSupposedToGoOn.06.THAT_S_NOT_WHAT_I_WROTE"));
				chat.AddMyMessageChatOverride ("", LocalizationAccessHelperExtensions.T ("AreWeSupposedToGoOn.07.SOUNDS_LIKE_YOU_RE_PLAYING_TOO"));
				chat.AddOtherMessage ("",LocalizationAccessHelperExtensions.T ("AreWeSupposedToGoOn.08.DUDE_FOR_REAL"));
				chat.AddMyMessage ("", LocalizationAccessHelperExtensions.T (""));
				chat.AddMyMessageChatOverride("", LocalizationAccessHelperExtensions.T ("AreWeSupposedToGoOn.10.I_DON_T_THINK_ANY_OF_US_SHOULD"));
				chat.AddOtherMessage ("", LocalizationAccessHelperExtensions.T ("AreWeSupposedToGoOn.11.YOU_RE_ONE_TO_TALK_WHATEVER_I"));
				chat.AddMyQuit ();

				SHGUIcommanderview menu2 = AddSimplerMenuForIntermissionsWithUpdate ();
				menu2.AddTransferInfo (LocalizationAccessHelperExtensions.T ("AreWeSupposedToGoOn.12.NO_MESSAGE"));
				
				AddNextNevelWithTunnels (false);
				SHGUI.current.AddViewToQueue(new APPnextlevel(""));
		}

		void Update ()
		{
		}
}
