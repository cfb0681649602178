/*
 * Shows one localized prompter line in a speak lab, then moves on to the next level.
 */
using UnityEngine;

public class Approaching1 : ApproachingBase {

	void Start () {
		InitTimeline();
		InitSpeakLab();
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching1.01.ETUSEDTOSWITCHINGBODIESW4"));
		EndSpeakLab();
		AddNextLevelPhase();
	}
}
