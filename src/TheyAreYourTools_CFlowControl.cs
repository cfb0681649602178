using NodeCanvas;
using SUPERHOT;
using UnityEngine;

public class TheyAreYourTools_CFlowControl : LevelTimeline
{
    /// <summary>
    /// Hotswitch tutorial level timeline built in Start. After load and fade-in it requests the
    /// hotswitch tutorial message, then shows localized texts between waits for the enemy count,
    /// spawners included, to drop below 4, 3, 2 and 1. After the final text and a 4-second realtime
    /// wait, it loads the next level.
    /// </summary>
    public HotswitchableObject ServerExit;

    private void Start()
    {
        Init();
        WaitForLevelLoad();
        StandardFadeIn();
        RequestTutorialMessage("HOTSWITCH_INPUT", "HOTSWITCH", 5f, 0f);
        DisplayText("TheyAreYourTools_CFlowControl.01.TAKE_OVER_THE_BODY".T(), 1f);
        EnemyCountBelowWithSpawners(4);
        WaitRealtime(2f);
        DisplayText("TheyAreYourTools_CFlowControl.02.WALK_IT_OFF".T(), 0.4f);
        Wait(1f);
        DisplayText("TheyAreYourTools_CFlowControl.03.SYNC_TAKES_TIME".T(), 0.4f);
        Wait(2.1f);
        DisplayText("TheyAreYourTools_CFlowControl.04.DO_IT_AGAIN".T(), 0.4f);
        EnemyCountBelowWithSpawners(3);
        Wait(1f);
        DisplayText("TheyAreYourTools_CFlowControl.05.THEY_DON_T_SURVIVE_THE_TRANSFER".T(), 0.5f);
        // This realtime wait runs before the below-2 count check, so it applies even if that count
        // is already met.
        WaitRealtime(2f);
        EnemyCountBelowWithSpawners(2);
        WaitRealtime(2f);
        DisplayText("TheyAreYourTools_CFlowControl.06.GET_USED_TO_IT".T(), 0.4f);
        EnemyCountBelowWithSpawners(1);
        WaitRealtime(4f);
        DisplayText("TheyAreYourTools_CFlowControl.07.GOOD_YOUR_BRAIN_FITS_THE_PURPOSE".T(), 1f);
        WaitRealtime(4f);
        ImplementedAction(() => flow.LoadNextLevel());
    }
}
