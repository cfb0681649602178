/*
 * Initializes the speak lab and shows two localized prompter lines. It then adds a localized chat
 * line with the flag true and finishes by queuing the next-level phase.
 */
using UnityEngine;

public class Approaching4 : ApproachingBase {

	void Start () {
		InitTimeline();

		APPspeaklab lab = new APPspeaklab();
		InitSpeakLab();
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching4.01.EPEATAFTERMEW8"));
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching4.02.YMINDISSOFWARE"));
		AddChatToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching4.03.MY_MIND_IS_SOFTWARE"), true);
		EndSpeakLab();
		AddNextLevelPhase();
	}
}
