/*
 * Shows two localized prompter lines in the speak lab, followed by a localized chat line with the
 * flag set to true. Then it closes the lab and advances a level.
 */
using UnityEngine;

public class Approaching6 : ApproachingBase {

	void Start () {
		InitTimeline();

		APPspeaklab lab = new APPspeaklab();
		InitSpeakLab();
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching6.01.EPEATAFTERMEW8"));
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching6.02.HESYSEMWILLSETMEFREE"));
		AddChatToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching6.03.THE_SYSTEM_WILL_SET_ME_FREE"), true);
		EndSpeakLab();
		AddNextLevelPhase();
	}
}
