/*
 * Plays a speak-lab exchange: a localized prompter line, then an interactive chat, each holding
 * until the lab reports its last view complete. It then clears the lab and moves on to the next
 * level.
 */
using UnityEngine.Analytics;
using Utilities.CameraEffects;

public class ApproachingHacker : ApproachingBase
{
    void Start()
    {
        InitTimeline();
        var speakLab = new APPspeaklab();
        InitSpeakLab();

        AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T ("ApproachingHacker.01.OURMINDISSOFTARE"));
        AddChatToSpeakLab(LocalizationAccessHelperExtensions.T ("ApproachingHacker.02.MY_BODY_IS_HOLDING_ME_BACK"), true);
        EndSpeakLab();

        AddNextLevelPhase();
    }
}
