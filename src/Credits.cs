/*
 * Plays the credits sequence. It unlocks folder tag 1337 and saves at once, then queues the credit
 * scroll with a hidden music player inside it, several outro views, a launch sound, and finally a
 * menu. In that menu tags 1 and 1337 are allowed and 1337 is already listed as downloaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Credits : ConsoleScriptBase
{
	private void Start()
	{
		Utilities.CameraEffects.CameraEffectsManager.Instance["BlackMenuIn"].Play();
		SaveManager.Instance.AddUnlockedFolderTag(1337);
		// The save runs in Start before any queued view plays.
		SaveManager.Instance.Save();
		APPcreditconsole appcreditconsole = new APPcreditconsole();
		string[] array = SHGUI.current.GetASCIIartByName("credits").Split(new char[]
		{
			'\n'
		});
		// An empty message comes before the art lines of the credits.
		appcreditconsole.AddMessageToDisplay(string.Empty);
		for (int i = 0; i < array.Length; i++)
		{
			appcreditconsole.AddMessageToDisplay(array[i]);
		}
		appcreditconsole.mute = true;
		AppMusic appMusic = new AppMusic("psyPawlowaAudio3", false, 0.5f, 0f);
		// The music app's instruction, label and frame are hidden and interaction is turned off.
		// It rides as a subview of the credit console instead of being queued on its own.
		appMusic.APPINSTRUCTION.hidden = true;
		appMusic.APPLABEL.hidden = true;
		appMusic.APPFRAME.hidden = true;
		appMusic.allowInteraction = false;
		appcreditconsole.AddSubView(appMusic);
		appcreditconsole.SetStartDelay(13.5f);
		appcreditconsole.SetStartIndex(9);
		SHGUI.current.AddViewToQueue(appcreditconsole);
		SHGUI.current.AddViewToQueue(new APPmindcopyoutflow().SetAllowSkip(false));
		SHGUI.current.AddViewToQueue(new SHGUItempview(0.5f).SetCursorDraw(false));
		SHGUI.current.AddViewToQueue(new APPrecruit2().SetAllowSkip(false));
		APPprompterlines app = new APPprompterlines("CREDITS_CONGRATULATIONS_INPUT".T());
		app.endingDelay = 5f;
		SHGUI.current.AddViewToQueue(app);
		SHGUIplaysound view = new SHGUIplaysound(SHGUIsound.piOSLaunch);
		SHGUI.current.AddViewToQueue(view);
		List<int> allowedTags = new List<int>
		{
			1,
			1337
		};
		List<int> downloadedTags = new List<int>
		{
			1337
		};
		// Download speed 0.4f is passed here, where the other scenes use 1f.
		SHGUIcommanderview shguicommanderview = this.AddMenuWithoutExploitSuggestion(string.Empty, 0.1f, false, allowedTags, downloadedTags, 0.4f);
	}

	private void Update()
	{
	}
}
