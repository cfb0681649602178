/*
 * Shows one localized prompter line in the speak lab, then adds the phase that loads the next
 * level.
 */
using UnityEngine;

public class Approaching2 : ApproachingBase {

	void Start () {
		InitTimeline();
		InitSpeakLab();
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching2.01.HISISNEESARYFORYOURTRANSORATION"));
		EndSpeakLab();
		AddNextLevelPhase();
	}
}
