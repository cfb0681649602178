/*
 * Congratulates the player on a beaten challenge. It picks a random localized prize line and
 * formats it with the challenge name into prompter text, then queues a launch sound and a menu and
 * fades in the terminal loop.
 */
using System;
using UnityEngine;

public class ChallengePrize : ConsoleScriptBase
{
	void Start () {
		string prize = "";
		var prizeList = LocalizationAccessHelperExtensions.ListT ("ChallengePrize.01.AND_ALL_YOU_GET_IS_A_PLAINTEXT").ToArray();
		// Reseeds from the current millisecond; Range excludes its upper bound, so the index stays
		// between 0 and Length - 1.
		UnityEngine.Random.seed = DateTime.Now.Millisecond;
		prize = prizeList [UnityEngine.Random.Range (0, prizeList.Length)];
		
		string challengeName = LocalizationAccessHelperExtensions.T ("ChallengePrize.01.CHALLENGE_NAME_HERE");
		// Falls back to the localized placeholder name when no challenge is active.
		if (GameplayModifiers.CurrentChallenge != null) {
			challengeName = GameplayModifiers.CurrentChallenge.Name;
		}
		string intro = string.Format (LocalizationAccessHelperExtensions.T ("ChallengePrize.02.CONGRATULATIONS__YOU_HAVE_BEATEN_INPUT"), challengeName, prize);
		var prompterlines = new APPprompterlines(intro);
		prompterlines.endingDelay = 5f;
		SHGUI.current.AddViewToQueue (prompterlines);
		var launcher1 = new SHGUIplaysound (SHGUIsound.piOSLaunch);
		SHGUI.current.AddViewToQueue (launcher1);
		SHGUIcommanderview menu = AddMenuWithoutExploitSuggestion ("", 4f, false, null, null, 1f);
		AudioManager.Instance.AudioFadeInTerminalLoop ();
	}

	void Update () {
	
	}
}
