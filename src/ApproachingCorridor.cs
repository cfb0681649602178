/*
 * Plays a short speak-lab scene with one localized prompter line, then clears the lab and moves on
 * to the next level.
 */
using UnityEngine.Analytics;
using Utilities.CameraEffects;

public class ApproachingCorridor : ApproachingBase
{

    void Start()
    {
        InitTimeline();
        InitSpeakLab();

		AddPrompterToSpeakLab (LocalizationAccessHelperExtensions.T ("ApproachingCorridor.01.E_VEREACHEDTHEPYAIDW4"));

        EndSpeakLab ();

        AddNextLevelPhase();
    }


}
