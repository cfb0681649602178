/*
 * Scripts a terminal scene. A boot screen and an incoming-message view are queued, and then one
 * scroll console is filled with a timed chat in which most of the player's lines are followed by
 * an overriding echo. The chat ends with a burst of red text punches, sounds and a kill command.
 * Audio is started and faded directly through AudioManager during setup. Later sounds are wrapped
 * in AddAction callbacks, so they play when the console reaches them, in the order the entries
 * were appended, and not at setup.
 */
using UnityEngine;
using UnityEngine.Audio;

public class ReturnThroughCipherSpace : ConsoleScriptBase
{
    void Start()
    {
        SHGUI.current.AddViewToQueue(new APPbootscreen(true));
        AudioManager.Instance.PlayLoopedClip(AudioManager.AudioClips["Sounds/Source/R_terminal_loop"], 0.55f, AudioManager.Instance.mixerInterfaceAmbience);
        AudioManager.Instance.FindObjectAndFade("audio: R_Terminal_LoadingC", 0.2f, 0f, true);
        // The first localized line is used twice: as the incoming-message preview and as the
        // player's first chat line, shown instantly.
        var firstMessage = LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.01.SOMEHOW_FOR_SOME_REASON_I_WANT");

        APPnewmessage APPnewmessage2 = new APPnewmessage(firstMessage);
        SHGUI.current.AddViewToQueue(APPnewmessage2);
        AudioManager.Instance.PlayTerminalClip(AudioManager.AudioClips["Sounds/Source/R_Terminal_IncomingMessage"], 0.2f, AudioManager.Instance.mixerInterfaceSFX, 128, true);

        var messageAppscrollconsole = new APPscrollconsole();
        messageAppscrollconsole.ShowChatFrames();
        messageAppscrollconsole.AddCustomSkipMessage("ERROR");
        messageAppscrollconsole.leaveChatOverrideString = "";
        SHGUI.current.AddViewToQueue(messageAppscrollconsole);

        messageAppscrollconsole.AddMyMessageShowInstant("", firstMessage);

        messageAppscrollconsole.AddWait(0.1f);
        messageAppscrollconsole.AddMyMessageChatOverride("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.02.SUPER_HOT_SUPER_HOT_SUPER_HOT"));

        messageAppscrollconsole.AddWait(0.1f);
        messageAppscrollconsole.AddOtherMessage("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.03.YOU_STILL_PLAYING_THAT_GAME"));

        messageAppscrollconsole.AddMyMessage("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.04.THERE_IS_NO_TURNING_BACK_NOW_FOR"));
        messageAppscrollconsole.AddMyMessageChatOverride("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.05.SUPER_HOT_SUPER_HOT_SUPER_HOT"));

        messageAppscrollconsole.AddOtherMessage("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.06.NOW_YOU_RE_CREEPING_ME_OUT_YOU"));

        messageAppscrollconsole.AddMyMessage("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.07.YOU_CAN_T_EVEN_HEAR_ME_I_M_WRITING"));
        messageAppscrollconsole.AddMyMessageChatOverride("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.08.SUPER_HOT_SUPER_HOT_SUPER_HOT"));


        messageAppscrollconsole.AddOtherMessage("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.09.SUIT_YOURSELF_I_M_SIGNING_OUT"));
        messageAppscrollconsole.AddMyMessage("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.10.I_WANT_MORE"));
        messageAppscrollconsole.AddMyMessageChatOverride("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.11.SUPER_HOT_SUPER_HOT"));
        messageAppscrollconsole.AddOtherMessage("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.12.USER_LEFT_CHAT"));
        messageAppscrollconsole.AddMyMessage("", LocalizationAccessHelperExtensions.T("ReturnThroughCipherSpace.13.I_JUST_WISH_TO_GO_BACK_INTO_THE"));
        // Punch sequence: one punch and a red tick after a one-second wait, then "onlylast" before
        // a second punch and its first punch sound, then five more punches 0.2 apart, each with
        // its own sound action.
        messageAppscrollconsole.AddControlCommand("inter:RedTextPunch");
        messageAppscrollconsole.AddWait(1);
        messageAppscrollconsole.AddAction(() =>
        {
            SHGUI.current.PlaySound(SHGUIsound.redtick);
        });
        messageAppscrollconsole.AddControlCommand("onlylast");
        messageAppscrollconsole.AddControlCommand("inter:RedTextPunch");
        messageAppscrollconsole.AddWait(0.5f);
        messageAppscrollconsole.AddAction(() =>
        {
            AudioManager.Instance.PlayClip(AudioManager.AudioClips["WishToGoBackPunchFirst"], null, 0.1f, AudioManager.Instance.mixerInterfaceSFX, 128, true);
        });
        // The loop appends five wait, punch and sound entries during setup; the lambda does not
        // use i, so every iteration plays the same clip.
        for (int i = 0; i < 5; i++)
        {
            messageAppscrollconsole.AddWait(0.2f);
            messageAppscrollconsole.AddControlCommand("inter:RedTextPunch");
            messageAppscrollconsole.AddAction(() =>
            {
                AudioManager.Instance.PlayClip(AudioManager.AudioClips["WishToGoBackPunch"], null, 0.3f, AudioManager.Instance.mixerInterfaceSFX, 128, true);
            });
        }
        messageAppscrollconsole.AddControlCommand("inter:TerminalIn");
        messageAppscrollconsole.AddWait(0.1f);
        messageAppscrollconsole.AddAction(() =>
        {
            AudioManager.Instance.PlayClip(AudioManager.AudioClips["WishToGoBackPunchFinal"], null, 1, AudioManager.Instance.mixerInterfaceSFX, 128, true);
        });

        // After the final punch sound the console is killed, and the looped audio started during
        // setup is faded out over 3.5 by looking up the object named "audio: R_terminal_loop".
        messageAppscrollconsole.AddControlCommand("kill");
        messageAppscrollconsole.AddAction(() =>
        {
            AudioManager.Instance.FadeoutAndDestroy(GameObject.Find("audio: R_terminal_loop"), 3.5f);
        });
    }

    /// <summary>
    /// Builds a left-aligned, interactive guru chat window 35 wide at x 3, y 16, with the given
    /// text and an empty label, set to show instantly with a punch-in.
    /// </summary>
    SHGUIguruchatwindow GetMessageSzyteNaMiare(string message)
    {

        SHGUIguruchatwindow ims = new SHGUIguruchatwindow();
        ims.SetAlign(SHAlign.Left);
        ims.SetInteractive();
        ims.SetWidth(35);

        ims.SetContent(message);
        ims.SetLabel("");
        ims.x = 3;
        ims.y = 16;

        ims.ShowInstantPunchIn();
        return ims;
    }

    void Update()
    {
    }
}
