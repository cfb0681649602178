using NodeCanvas;
using SUPERHOT;
using UnityEngine;

/// <summary>
/// Corridor step: spawns the corridor enemies, applies a Timeshift with 0.5 and 1, fades in and
/// teleports the player. It then shows a text and waits until the plain enemy count is below one
/// before a closing text, and afterwards loads the next level.
/// </summary>
public class TheyAreYourTools_C_2FlowControlVariant2 : LevelTimeline
{
    public GameObject TeleportToCorridor;

    public GameObject CorridorEnemies;

    private void Start()
    {
        Init();
        WaitForLevelLoad();
        SpawnEnemy(CorridorEnemies);
        Timeshift(0.5f, 1f);
        StandardFadeIn();
        TeleportPlayer(TeleportToCorridor.gameObject);
        DisplayText("TheyAreYourTools_C_2FlowControlVariant2.01.HOTSWITCH_NOW".T(), 0.4f);
        EnemyCountBelow(1);
        Wait(1f);
        DisplayText("TheyAreYourTools_C_2FlowControlVariant2.02.YOUR_MIND_IS_SOFTWARE".T(), 0.5f);
        WaitRealtime(3f);
        ImplementedAction(() => flow.LoadNextLevel());
    }
}
