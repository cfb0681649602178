/*
 * Demonstrates the scroll console's features in one queued run. It shows a fullscreen intro,
 * framed chat from both sides, overridden own messages, plain and centered system lines, control
 * codes inside message text, prompters, ASCII art added whole and line by line, and bursts of
 * lines at falling delays. A next-level view follows at the end.
 */
using System;
using UnityEngine;

public class ExampleTalking : ConsoleScriptBase
{
	private void Start()
	{
		// Seven seconds instead of the default 3f.
		base.FullscreenMessage("example intro text", 7f, 'z', 'w');
		APPscrollconsole appscrollconsole = new APPscrollconsole();
		appscrollconsole.ShowChatFrames();
		SHGUI.current.AddViewToQueue(appscrollconsole);
		appscrollconsole.AddOtherMessage("USERNAME", "He says something normal");
		appscrollconsole.AddOtherMessage("USERNAME", "^Fr^M3^CrHE SAYS SOMETHING SLOW IN RED FRAME AND RED COLOR.^M0 Red frame symbol should go at VERY start, otherwise the frame will blink in normal color. This is a hack.");
		appscrollconsole.AddMyMessage(string.Empty, "You say something something something something something something something something something");
		appscrollconsole.AddMyMessageChatOverride(string.Empty, "This overrides what you said. Then some wait.");
		appscrollconsole.AddWait(0.1f);
		// A centered system line placed between chat entries after a short 0.1f wait.
		appscrollconsole.AddTextToQueueCentered("PLEASE DON'T TELL EVERYTHING TO YOUR FRIEND", 0.3f, 'r');
		appscrollconsole.AddOtherMessage("on", "Wait for it...^W9Long Pause!");
		appscrollconsole.AddMyMessage(string.Empty, "You respond normally");
		appscrollconsole.AddTextToQueue("SYSTEM LINE BETWEEN CHATS, from right", 1f, 'z', 0);
		appscrollconsole.AddTextToQueueCentered("SYSTEM LINE BETWEEN CHATS, centered, long wait", 5f, 'z');
		appscrollconsole.AddOtherMessage(string.Empty, "^w9Short Pause! ^w9.^w9.^w9.^w9.^w9.^w9.^w9.^w9.^w9.^w9.^w9");
		appscrollconsole.AddMyMessage(string.Empty, "^CbYou start ^Fbtalking in colors");
		appscrollconsole.AddControlCommand("nolabels");
		appscrollconsole.AddMyQuit();
		appscrollconsole.AddEmptyLine(0f);
		appscrollconsole.AddTextToQueueCentered("NOW HACKING BEGINS", 0.5f, 'z');
		appscrollconsole.AddEmptyLine(0f);
		appscrollconsole.AddPrompterToQueue("THIS WILL WRITE ITSELF JUST LIKE NORMAL CHAT, BUT WITH NO FRAMES.^CrALL COLORING, WAITING AND ^W9SPEED COMMANDS ^M8SHOULD WORK.^M0 BREAKING IN LINES CAN BE MESSED UP, SO HANDLE WITH EXTREME CARE", 1f, false);
		// The second argument is the prompt string shown before the typed command.
		appscrollconsole.AddInteractivePrompterToQueue("THIS IS A COMPUTER COMMAND TO INITIALIZE HACKING", ":>");
		appscrollconsole.AddTextToQueueCentered("Centered ASCII art", 0.5f, 'g');
		// The whole art block goes in as a single entry with one 2f delay, unlike the per-line
		// helper calls below.
		appscrollconsole.AddTextToQueue(SHGUI.current.GetASCIIartByName("cubes"), 2f, 'w', 0);
		appscrollconsole.AddTextToQueueCentered("Centered ASCII art line by line", 0.5f, 'g');
		// Each art line becomes its own entry at 0.1f, all at the offset worked out from the first
		// line.
		this.AsciiArtLineByLine(appscrollconsole, "pr0n39", 0.1f, 'w', true);
		appscrollconsole.AddTextToQueueCentered("Scrramble line by line centered", 0.5f, 'g');
		// A 0.01f delay per line, so this art scrolls far faster than the previous one.
		this.AsciiArtLineByLine(appscrollconsole, "scramble", 0.01f, 'z', true);
		// Three bursts follow: 5 lines at 0.5f, 15 at 0.05f, then 50 at 0.01f.
		for (int i = 0; i < 5; i++)
		{
			appscrollconsole.AddTextToQueue("TEXT WITH .5f DELAY", 0.5f, 'z', 0);
		}
		for (int j = 0; j < 15; j++)
		{
			appscrollconsole.AddTextToQueue("TEXT WITH .05f DELAY", 0.05f, 'z', 0);
		}
		for (int k = 0; k < 50; k++)
		{
			// Random.value lies between 0 and 1, so each of the 50 lines is red or white with
			// about even odds.
			if (UnityEngine.Random.value > 0.5f)
			{
				appscrollconsole.AddTextToQueue("SUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOT", 0.01f, 'r', 0);
			}
			else
			{
				appscrollconsole.AddTextToQueue("SUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOTSUPERHOT", 0.01f, 'w', 0);
			}
		}
		// Set after every entry is queued, on the same console object the entries went into.
		appscrollconsole.overrideFadeOutSpeed = 10000f;
		SHGUI.current.AddViewToQueue(new APPnextlevel(string.Empty));
	}
}
