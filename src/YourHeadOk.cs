/*
 * Plays a breathing camera effect, saves the displayBetaEnding flag and queues a scripted chat
 * with timed waits. It also saves level progress, adds a restriction view and confines the cursor.
 * A few frames later Update forces an unskippable popup flood followed by an instant quit.
 */
using Utilities;
using UnityEngine;
using Utilities.CameraEffects;

public class YourHeadOk : ConsoleScriptBase
{
    /// <summary>
    /// Frame countdown. Update decrements it every frame, so the ending is queued on the fifth
    /// Update. The value then keeps going negative, so the ending is queued only once.
    /// </summary>
    int once = 5;
    void Start()
    {
        CameraEffectsManager.Instance["TerminalBreathing"].Play();

        SaveManager.Instance.SetValue("displayBetaEnding", true);

        var console = new APPscrollconsole();
        console.ShowChatFrames();
        SHGUI.current.AddViewToQueue(console);

        console.AddOtherMessage(string.Empty, "YourHeadOk.01.HOW_IS_YOUR_HEAD".T());

        console.AddMyMessage(string.Empty, "YourHeadOk.02.IT_HURTS".T());

        console.AddOtherMessage(string.Empty, "YourHeadOk.03.IT_SHOULD_YOU_ARE_PLAYING_WITH".T());

        console.AddMyMessage(string.Empty, "YourHeadOk.04.I_JUST_CAN_T_CONTROL_MYSELF".T());

        console.AddWait(2f);
        console.AddMyMessage(string.Empty, "YourHeadOk.05.I_M_NOT_EVEN_TYPING_THESE_WORDS".T());

        console.AddWait(2f);
        console.AddMyMessage(string.Empty, "YourHeadOk.06.I_DON_T_KNOW_WHAT_TO_DO".T());
        console.AddWait(3f);
        console.AddOtherMessage(string.Empty, "YourHeadOk.07.WE_WILL_TELL_YOU_WHAT_TO_DO_LEAVE".T());

        console.AddWait(2f);
        console.AddMyQuit();
        // Queued as an action, so progress is saved only when the console reaches this point,
        // after the quit entry.
        console.AddAction(delegate
        {
            SaveManager.Instance.SetValue("lastPlayedLevel", LevelSetup.CurrentLevelInfo);
            LevelSetup.SaveIfHighest(LevelSetup.CurrentLevelInfo);
        });

        console.AddCustomSkipMessage("YourHeadOk.08.LET_S_TALK".T());
        console.AddCustomSkipMessage("YourHeadOk.09.NO_ESCAPING".T());
        console.AddCustomSkipMessage("YourHeadOk.10.STAY_HERE".T());

        SHGUI.current.AddViewToQueue(new APPrestrict());

        AddMenuWithExploitSuggestion(string.Empty, 0.2f);

        // Keeps the cursor inside the game window while these views run.
        Cursor.lockState = CursorLockMode.Confined;
    }

    void Update()
    {
        once--;
        if (once == 0)
        {
            SHGUI.current.AddViewToQueue(new SHGUItempview(1));
            var popup = new APPpopupflood(0, "YourHeadOk.11.REMEMBER_WE_ARE_WATCHING".T());
            popup.skippable = false;
            SHGUI.current.AddViewToQueue(popup);
            SHGUI.current.AddViewToQueue(new APPinstantquit());
        }
    }

}
