/*
 * Sets up the timeline and speak lab, then shows two localized prompter lines and one chat line
 * passed true. It closes the lab before adding the next-level phase.
 */
using UnityEngine;

public class Approaching7 : ApproachingBase {

	void Start () {
		InitTimeline();
		APPspeaklab lab = new APPspeaklab();
		InitSpeakLab();
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching7.01.EPEATAFTERMEW4"));
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching7.02.WILLHOTWITCHINTOTHEPYRAMIDCORE"));
		AddChatToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching7.03.I_WILL_HOTSWITCH_INTO_THE_PYRAMID"), true);
		EndSpeakLab();
		AddNextLevelPhase();
	}
}
