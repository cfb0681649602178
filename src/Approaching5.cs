/*
 * Runs the speak lab with two localized prompter lines, then a localized chat entry passed true.
 * Ending the lab precedes the phase that loads the next level.
 */
using UnityEngine;

public class Approaching5 : ApproachingBase {

	void Start () {
		InitTimeline();

		APPspeaklab lab = new APPspeaklab();
		InitSpeakLab();
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching5.01.EPEATAFTERMEW8"));
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching5.02.YBODYISDISOABLE"));
		AddChatToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching5.03.MY_BODY_IS_DISPOSABLE"), true);
		EndSpeakLab();
		AddNextLevelPhase();
	}
}
