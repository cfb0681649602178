/*
 * Plays the long tunnels recorded-text animation on top of the console. Each frame, Update checks
 * whether it has finished; once it has, it sets a very fast fade-out and kills the view.
 */
using System;
using Utilities;
using Utilities.CameraEffects;
using Random = UnityEngine.Random;

public class ClearingTheServer : ConsoleScriptBase

{
	private APPplayrecordedtext tunnels;
	
	void Start ()
	{
		tunnels = new APPplayrecordedtext("TunnelsLong");
		SHGUI.current.AddViewOnTop (tunnels);
	}
	
	public void Update ()
	{
		if (tunnels.finished) {
			tunnels.overrideFadeOutSpeed = 100f;
			tunnels.Kill ();
		}
	}

	private SHGUIguruchatwindow GetMessageSzyteNaMiare(string message) {
		var chat = new SHGUIguruchatwindow();
		chat.SetAlign(SHAlign.Left);
		chat.SetInteractive();
		chat.SetWidth(35);
		chat.SetContent(message);
		chat.SetLabel("");
		chat.x = 3;
		chat.y = 16;
		chat.ShowInstantPunchIn();
		return chat;
	}
}
