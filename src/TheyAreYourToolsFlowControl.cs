/*
 * Hotswitch tutorial level timeline built in Start. After the level loads and fades in, it
 * requests the hotswitch tutorial message, then alternates localized texts with waits for the
 * enemy count, spawners included, to drop below a threshold. Once the last threshold is met and a
 * final text has shown, it loads the next level.
 */
using NodeCanvas;
using SUPERHOT;
using UnityEngine;

public class TheyAreYourToolsFlowControl : LevelTimeline
{
    private void Start()
    {
        Init();
        WaitForLevelLoad();
        StandardFadeIn();
        RequestTutorialMessage("HOTSWITCH_INPUT", "HOTSWITCH", 5f, 0f);
        DisplayText("TheyAreYourToolsFlowControl.01.TAKE_OVER_THE_BODY".T(), 0.4f);
        // The thresholds fall 4, 3, 2, 1 across the level, with text between each drop.
        EnemyCountBelowWithSpawners(4);
        WaitRealtime(2f);
        DisplayText("TheyAreYourToolsFlowControl.02.WALK_IT_OFF".T(), 0.4f);
        Wait(1f);
        DisplayText("TheyAreYourToolsFlowControl.03.SYNC_TAKES_TIME".T(), 0.4f);
        Wait(2.1f);
        DisplayText("TheyAreYourToolsFlowControl.04.DO_IT_AGAIN".T(), 0.4f);
        EnemyCountBelowWithSpawners(3);
        Wait(2f);
        DisplayText("TheyAreYourToolsFlowControl.05.THEY_DON_T_SURVIVE_THE_TRANSFER".T(), 0.4f);
        EnemyCountBelowWithSpawners(2);
        WaitRealtime(2f);
        DisplayText("TheyAreYourToolsFlowControl.06.IT_DISARMS_THEM".T(), 0.4f);
        EnemyCountBelowWithSpawners(1);
        WaitRealtime(4f);
        DisplayText("TheyAreYourToolsFlowControl.07.D_GOOD_DDDS_TEST_IT_LIVE".T(), 0.4f);
        WaitRealtime(5f);
        ImplementedAction(() => flow.LoadNextLevel());
    }
}
