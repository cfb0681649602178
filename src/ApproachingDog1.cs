/// <summary>
/// Shows one non-interactive line in a voices sequence, then closes the sequence and hands off to
/// the next level.
/// </summary>
public class ApproachingDog1 : ApproachingBase
{
    void Start()
    {
        InitTimeline();
        StartVoicesSequence();
        ResetVoicesSimplePositioning();
        AddChatToVoicesSimplePositioning("^Fr^Cr^M1THE TUTORIAL^W2", false);
        EndVoicesSequence();
        AddNextLevelPhase();
    }
}
