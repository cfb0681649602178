/*
 * Builds a framed console script with a custom skip message, one own line, timed control commands
 * for red punches and a terminal transition, and a "kill" command, then sets up a
 * reverse-direction loading tunnel with a 15f timeout.
 */
using UnityEngine;

public class IngameTalkingTest : ConsoleScriptBase
{
	private void Start()
	{
		APPscrollconsole appscrollconsole = new APPscrollconsole();
		appscrollconsole.ShowChatFrames();
		appscrollconsole.AddCustomSkipMessage("ERROR");
		appscrollconsole.AddMyMessage(string.Empty, "I just wish to go back into the system.");
		appscrollconsole.AddWait(1f);
		// Five 0.2f waits, each followed by one punch command, give about 1s of punches after the
		// 1f wait.
		for (int i = 0; i < 5; i++)
		{
			appscrollconsole.AddWait(0.2f);
			appscrollconsole.AddControlCommand("inter:RedTextPunch");
		}
		appscrollconsole.AddControlCommand("inter:TerminalIn");
		appscrollconsole.AddWait(1f);
		appscrollconsole.AddControlCommand("kill");
		// float.MaxValue is used as the fade-out speed here, and as the tunnel's fade-in speed
		// below.
		appscrollconsole.overrideFadeOutSpeed = float.MaxValue;
		appscrollconsole.AddOtherQuit();
		AppLoadingTunnel appLoadingTunnel = new AppLoadingTunnel();
		appLoadingTunnel.direction = true;
		appLoadingTunnel.timeout = 15f;
		appLoadingTunnel.overrideFadeInSpeed = float.MaxValue;
	}

	private void Update()
	{
	}
}
