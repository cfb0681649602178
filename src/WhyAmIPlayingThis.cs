/*
 * Builds an intermission as a queue of SHGUI views: an intermission menu, a message whose
 * dismissal saves level progress, a scripted chat, an update screen announcing new files, a
 * hacking console and then the next-level view. Start only queues the views, and Update does
 * nothing.
 */
using Utilities;
using UnityEngine;
using Utilities.CameraEffects;

public class WhyAmIPlayingThis : ConsoleScriptBase
{
    void Start()
    {
        var messagewindowxd = AddSimplerMenuForIntermissions();
        messagewindowxd.AddSubView(new SHGUIqueuepop());
        var message = new APPmessage().SetQueueSkips(1);

        // Stores the current level as the last one played and passes it to SaveIfHighest. This
        // happens when the player dismisses this message, not at the end of the sequence.
        message.OnDismiss = delegate
        {
            SaveManager.Instance.SetValue("lastPlayedLevel", LevelSetup.CurrentLevelInfo);
            LevelSetup.SaveIfHighest(LevelSetup.CurrentLevelInfo);
        };

        SHGUI.current.AddViewToQueue(message);
        
        var console = new APPscrollconsole();
        console.ShowChatFrames();
        SHGUI.current.AddViewToQueue(console);
        
        // Each line is a localization key passed through T(). AddOtherMessage and AddMyMessage
        // place lines on the two sides of the chat, in the order they are added.
        console.AddOtherMessage(string.Empty, "WhyAmIPlayingThis.01.LOOK_WHO_S_BACK_I_VE_BEEN_TRYING".T());

        console.AddOtherMessage(string.Empty, "WhyAmIPlayingThis.02.YOU_BEEN_PLAYING_THIS_WHOLE_TIME".T());

        console.AddMyMessage(string.Empty, "WhyAmIPlayingThis.03.YEAH_DIDN_T_FEEL_LIKE_IT_WAS_THAT".T());

        console.AddOtherMessage(string.Empty, "WhyAmIPlayingThis.04.I_FELT_THE_SAME_WAY_WHEN_I_FIRST".T());

        console.AddMyMessage(string.Empty, "WhyAmIPlayingThis.05.KIND_OF_RANDOM_THO_NO_NO_PLOT".T());

        console.AddOtherMessage(string.Empty, "WhyAmIPlayingThis.06.OH_THAT_S_RIGHT".T());

        console.AddOtherMessage(string.Empty, "WhyAmIPlayingThis.07.IT_SEEMS_THAT_WAY_AT_FIRST".T());

        console.AddMyMessage(string.Empty, "WhyAmIPlayingThis.08.SOMETHING_HAPPENS_EVENTUALLY".T());

        console.AddOtherMessage(string.Empty, "WhyAmIPlayingThis.09.I_DON_T_WANT_TO_SPOIL_ANYTHING".T());

        console.AddOtherMessage(string.Empty, "WhyAmIPlayingThis.10.THEY_PUSHED_AN_UPDATE_THAT_PASSWORD".T());

        console.AddMyMessage(string.Empty, "WhyAmIPlayingThis.11.THAT_SUCKS".T());

        console.AddOtherMessage(string.Empty, "WhyAmIPlayingThis.12.BIG_TIME_IF_YOU_FIGURE_OUT_THE".T());

        console.AddMyQuit();

        var update = AddSimplerMenuForIntermissionsWithUpdate();
        update.AddTransferInfo("WhyAmIPlayingThis.13.NEW_FILES_PSWRD_PROTECTED".T());

        var hackconsole = new APPscrollconsole();
        SHGUI.current.AddViewToQueue(hackconsole);

        // The hacking ending goes into a fresh console queued after the update screen, so it plays
        // as a separate view before the next level.
        AddHackingEnding(hackconsole, false);

        SHGUI.current.AddViewToQueue(new APPnextlevel(""));
    }

    void Update()
    {
    }
}
