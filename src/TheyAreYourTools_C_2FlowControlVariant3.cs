using NodeCanvas;
using SUPERHOT;
using UnityEngine;

/// <summary>
/// Wave fight: the player is teleported and made to look at LookAt, and a text appears after the
/// fade-in. Four enemy groups then spawn in sequence, each waiting on the previous count before the
/// next appears. A closing text and a 2.5-second realtime wait precede loading the next level.
/// </summary>
public class TheyAreYourTools_C_2FlowControlVariant3 : LevelTimeline
{
    public GameObject FirstEnemies;

    public GameObject SecondEnemies;

    public GameObject SecondEnemiesB;

    public GameObject ThirdEnemies;

    public GameObject TeleportTo03;

    public GameObject KillerTrigger;

    public GameObject LookAt;

    private void Start()
    {
        Init();
        WaitForLevelLoad();
        TeleportPlayer(TeleportTo03.gameObject);
        MakePlayerLookAt(LookAt);
        StandardFadeIn();
        DisplayText("TheyAreYourTools_C_2FlowControlVariant3.01.D_ALL_YOU_NEED_IS_KILL".T(), 0.4f);
        SpawnEnemy(FirstEnemies);
        // Thresholds 1, 2, 2, 1: SecondEnemiesB and ThirdEnemies appear while at most one enemy of
        // the previous group may still be alive.
        EnemyCountBelow(1);
        SpawnEnemy(SecondEnemies);
        EnemyCountBelow(2);
        SpawnEnemy(SecondEnemiesB);
        EnemyCountBelow(2);
        SpawnEnemy(ThirdEnemies);
        EnemyCountBelow(1);
        Wait(1f);
        DisplayText("TheyAreYourTools_C_2FlowControlVariant3.02.BODIES_ARE_DISPOSABLE".T(), 0.5f);
        WaitRealtime(2.5f);
        ImplementedAction(() => flow.LoadNextLevel());
    }
}
