/// <summary>
/// Shows one non-interactive line in a voices sequence, then closes that sequence and hands off to
/// the next level.
/// </summary>
public class ApproachingDog3 : ApproachingBase
{
    void Start()
    {
        InitTimeline();
        StartVoicesSequence();
        ResetVoicesSimplePositioning();
        AddChatToVoicesSimplePositioning("^Fr^Cr^M3WE HAVEN'T FORGOTTEN ABOUT YOU^W2", false);
        EndVoicesSequence();
        AddNextLevelPhase();
    }
}
