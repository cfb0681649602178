/// <summary>
/// Stages a password prompt twice, each round in a fresh voices sequence: a fixed line, then an
/// interactive entry line written at speed 1. The first round is followed by a blinking red
/// rejection message for 3 s, the second by a skippable 1.5 s wait and a blinking grant message. A
/// last phase, queued after the next-level hand-off, records this level as last played and saves it
/// if it is the highest.
/// </summary>
public class ApproachingPassword : ApproachingBase
{
    void Start()
    {
        InitTimeline();

        StartVoicesSequence();
        ResetVoicesSimplePositioning();
        AddChatToVoicesSimplePositioning(LocalizationAccessHelperExtensions.T ("ApproachingPassword.01.PASSWORD_REQUIRED"), false);
        AddChatToVoicesSimplePositioning(LocalizationAccessHelperExtensions.T ("ApproachingPassword.02."), true, -1, 1);
        EndVoicesSequence();

        AddTalkingToMachinePhaseInstant(LocalizationAccessHelperExtensions.T ("ApproachingPassword.03.WRONG"), 'r', 'r', 3f, true);

        StartVoicesSequence();
        ResetVoicesSimplePositioning();
        AddChatToVoicesSimplePositioning(LocalizationAccessHelperExtensions.T ("ApproachingPassword.01.PASSWORD_REQUIRED"), false);
        AddChatToVoicesSimplePositioning(LocalizationAccessHelperExtensions.T ("ApproachingPassword.02."), true, -1, 1);
        EndVoicesSequence();
        AddWait(1.5f);
        AddTalkingToMachinePhaseInstant(LocalizationAccessHelperExtensions.T ("ApproachingPassword.09.ACCESS_GRANTED"), 'r', 'r', 3f, true);
        AddNextLevelPhase();
        timeline.NewPhase().OnStart(() =>
        {
            SaveManager.Instance.SetValue("lastPlayedLevel", LevelSetup.CurrentLevelInfo);
            LevelSetup.SaveIfHighest(LevelSetup.CurrentLevelInfo);
        }
        );
    }

}
