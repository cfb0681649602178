using SUPERHOT;
using UnityEngine;

/// <summary>
/// Jump tutorial level: after a one-second fade-in it requests the jump tutorial message, shows one
/// of two texts, spawns three enemy groups with short waits between them, and ends with
/// KillemAllEnding(false).
/// </summary>
public class bunnyJumpFlowControl : LevelTimeline
{
    public GameObject Enemy_1;

    public GameObject Enemy_2;

    public GameObject FirstEnemies;

    private void Start()
    {
        Init();
        WaitForLevelLoad();
        StandardFadeIn(1f);
        ExecuteFunction(delegate
        {
            flow.RequestTutorialMessage("TUTORIAL_JUMP_INPUT", "JUMP", 5f);
        });
        // The choice is made while Start runs: a play count of 0 shows the first text, any other
        // count the jump text.
        if (LevelSetup.CurrentLevelPlayCount == 0)
        {
            DisplayText("bunnyJumpFlowControl.01.GET_OVER_IT".T());
        }
        else
        {
            DisplayText("bunnyJumpFlowControl.02.JUMP".T());
        }
        Wait(1.5f);
        SpawnEnemy(Enemy_1);
        Wait(1f);
        SpawnEnemy(Enemy_2);
        Wait(1f);
        SpawnEnemy(FirstEnemies);
        KillemAllEnding(false);
    }
}
