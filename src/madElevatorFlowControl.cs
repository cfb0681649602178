using SUPERHOT;
using UnityEngine;

/// <summary>
/// Elevator level: after a Timeshift with 0.3 and 1 and a fade-in, a text shows. Once fewer than
/// two enemies remain, EnemiesToSpawn appears and the elevator ambience fades out. Half a second
/// later the ding plays, both door move scripts start and the corridor ambience begins.
/// KillemAllEnding(false) closes the level.
/// </summary>
public class madElevatorFlowControl : LevelTimeline
{
    public GameObject EnemiesToSpawn;

    public GameObject Door1;

    public GameObject Door2;

    public AudioClip R_Elevator_din;

    private void Start()
    {
        Init();
        WaitForLevelLoad();
        Timeshift(0.3f, 1f);
        WaitRealtime(0.3f);
        StandardFadeIn();
        DisplayText("madElevatorFlowControl.01.ELEVATOR_PITCH".T(), 0.5f);
        WaitRealtime(0.5f);
        // Reinforcements and the door sequence both wait on this count, so the doors start moving
        // only after the first group is nearly cleared.
        EnemyCountBelow(2);
        SpawnEnemy(EnemiesToSpawn);
        ExecuteFunction(delegate
        {
            flow.FadeOutAudioAndDestroy("ATM elevator sound", 3f);
        });
        WaitRealtime(0.5f);
        ExecuteFunction(delegate
        {
            flow.PlayAudioInHead(R_Elevator_din, 0.2f);
            flow.ActivateMoveScript(Door1);
            flow.ActivateMoveScript(Door2);
            flow.PlayAudioOnScene("ATM corridor sound", 2f, 1f);
        });
        KillemAllEnding(false);
    }
}
