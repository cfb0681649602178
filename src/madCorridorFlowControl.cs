using SUPERHOT;
using UnityEngine;

/// <summary>
/// After load, a Timeshift with 0.95 and 1 and a one-second realtime wait precede the fade-in. A
/// text then shows until fewer than one enemy remains, then KillemAllEnding(false).
/// </summary>
public class madCorridorFlowControl : LevelTimeline
{
    private void Start()
    {
        Init();
        WaitForLevelLoad();
        Timeshift(0.95f, 1f);
        WaitRealtime(1f);
        StandardFadeIn();
        DisplayText("madCorridorFlowControl.01.TAKE_IT_SLOW".T(), 0.8f);
        EnemyCountBelow(1);
        KillemAllEnding(false);
    }
}
