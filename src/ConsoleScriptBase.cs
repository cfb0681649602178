/*
 * Provides shared helpers for scripted console scenes. Subclasses call them from Start to push
 * messages, ASCII art, menus and level transitions onto the view queue of SHGUI.current, and the
 * order of the calls sets the order in that queue. The menu helpers add a new piOsMenu component
 * to this same game object and return the commander view that its ForceStart gives back, so
 * callers can attach subviews or transfer info to it. The intermission menu helper also reads and
 * moves forward the saved "lastPlayedLevel" entry, so each call changes save data.
 */
using System;
using UnityEngine;

public class ConsoleScriptBase : MonoBehaviour
{
	protected void FullscreenMessage(string message, float time = 3f, char frameColor = 'z', char textColor = 'w')
	{
		SHGUI.current.AddViewToQueue(new APPmessage(message).SetTimeOut(time));
	}

	protected void IncomingMessage(bool red = false)
	{
		if (!red)
		{
			this.FullscreenMessage("ConsoleScriptBase.01.INCOMING_MESSAGE".T(), 3f, 'z', 'w');
		}
		else
		{
			this.FullscreenMessage("ConsoleScriptBase.01.INCOMING_MESSAGE".T(), 3f, 'r', 'r');
		}
	}

	protected void AsciiArtLineByLine(APPscrollconsole console, string artname, float lineDelay, char color, bool centered)
	{
		// The art is split on '\n' only, so each line, including any trailing empty one, becomes
		// its own queue entry.
		string[] array = SHGUI.current.GetASCIIartByName(artname).Split(new char[]
		{
			'\n'
		});
		// The offset comes from the first line alone, so every line shares one left edge and the
		// art keeps its shape. For example, resolutionX 80 and a 21-character first line give 80/2
		// - 21/2 = 40 - 10 = 30 in integer division. A first line wider than the screen makes the
		// offset negative.
		int num = SHGUI.current.resolutionX / 2 - array[0].Length / 2;
		int i = 0;
		while (i < array.Length)
		{
			if (centered)
			{
				console.AddTextToQueue(array[i], lineDelay, color, num);
			}
			else
			{
				console.AddTextToQueue(array[i], lineDelay, color, 0);
			}
			i++;
		}
	}

	protected void AddPiOSprompt(APPscrollconsole console)
	{
		// Frames the two prompt lines with empty lines, each entry at a 0.1f delay.
		console.AddEmptyLine(0.1f);
		console.AddTextToQueue("FarScope(R) piOS v2.1.01p", 0.1f, 'z', 0);
		console.AddTextToQueue("   (C)Copyright FarScope Corp 1974-1985", 0.1f, 'z', 0);
		console.AddEmptyLine(0.1f);
	}

	protected void AddHackingEnding(APPscrollconsole console, bool firstLaunch = false)
	{
		APPnextlevel appnextlevel = new APPnextlevel("INTERtunnelsInLong");
		appnextlevel.PunchIn(1f);
		SHGUI.current.AddViewToQueue(appnextlevel);
	}

	protected void AddNextNevelWithTunnels(bool shortTunnels = false)
	{
		// shortTunnels picks "INTERtunnelsIn"; otherwise it uses the long variant that
		// AddHackingEnding also uses.
		SHGUI.current.AddViewToQueue(new APPnextlevel(shortTunnels ? "INTERtunnelsIn" : "INTERtunnelsInLong"));
	}

	protected SHGUIcommanderview AddSimplerMenuForIntermissions()
	{
		// Moves the saved level forward by one ID before the menu is built: a stored level with ID
		// 4 is replaced by the level with ID 5. When nothing is stored, the entry is left as it
		// is.
		LevelInfo levelInfo = (LevelInfo)SaveManager.Instance.GetValue("lastPlayedLevel", null);
		if (levelInfo != null)
		{
			levelInfo = LevelSetup.GetLevelInfoByID(levelInfo.ID + 1);
			SaveManager.Instance.SetValue("lastPlayedLevel", levelInfo);
		}
		// Tag 1 is always allowed. Saved tags are appended after it, and duplicates are not
		// removed.
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>
		{
			1
		};
		System.Collections.Generic.List<int> tags = SaveManager.Instance.GetTags();
		if (tags != null)
		{
			for (int i = 0; i < tags.Count; i++)
			{
				list.Add(tags[i]);
			}
		}
		SHGUIcommanderview result = this.AddMenuWithExploitSuggestion("EveryoneGetsSomethingDifferent.01.UPDATING_SUPERHOT_EXE_V0_51".T(), 0.1f, false, list, null, 1f);
		return result;
	}

	protected SHGUIcommanderview AddSimplerMenuForIntermissionsWithUpdate()
	{
		SHGUIcommanderview shguicommanderview = this.AddSimplerMenuForIntermissions();
		shguicommanderview.ShowExploitUpdatedNotification = true;
		// Needs the menu to have at least one button, because index 0 is marked downloadable with
		// arguments 0f and 3f.
		shguicommanderview.buttons[0].MarkAsDownloadable(0f, 3f);
		return shguicommanderview;
	}

	protected SHGUIcommanderview AddMenuWithExploitSuggestion(string hintText = null, float delay = 4f, bool ShowExploitUpdatedNotification = false, System.Collections.Generic.List<int> allowedTags = null, System.Collections.Generic.List<int> downloadedTags = null, float downloadSpeed = 1f)
	{
		// Each call adds another piOsMenu component, so a scene that calls a menu helper twice
		// carries two of them.
		piOsMenu piOsMenu = base.gameObject.AddComponent<piOsMenu>();
		piOsMenu.dontShowExploit = false;
		piOsMenu.dontShowPlayLast = true;
		return piOsMenu.ForceStart(true, allowedTags, downloadedTags, downloadSpeed);
	}

	protected SHGUIcommanderview AddMenuWithoutExploitSuggestion(string hintText = null, float delay = 4f, bool ShowExploitUpdatedNotification = false, System.Collections.Generic.List<int> allowedTags = null, System.Collections.Generic.List<int> downloadedTags = null, float downloadSpeed = 1f)
	{
		piOsMenu piOsMenu = base.gameObject.AddComponent<piOsMenu>();
		piOsMenu.dontShowExploit = true;
		piOsMenu.dontShowPlayLast = true;
		return piOsMenu.ForceStart(true, allowedTags, downloadedTags, downloadSpeed);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
