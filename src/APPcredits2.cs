/*
 * Builds a scrolling credits sequence on a console. A video runs with its chrome hidden and its
 * picture turned off, and a full-screen block rectangle covers the view until a queued action
 * swaps it for an ASCII morph background. After that come role and name pairs, a backer list and
 * closing lines, all queued in order. Everything is queued at construction, so the console plays
 * the sequence by itself; the console is marked skippable, and Escape kills the whole view.
 */
using System;
using UnityEngine;

public class APPcredits2: SHGUIview
{
	/// <summary>
	/// Queue-driven console that plays each credit item in the order AddScrollConsole enqueues it.
	/// </summary>
	APPscrollconsole console;

	APPvideo video;

	/// <summary>
	/// Kept as a field so the queued action can unhide it once the opening cover is removed.
	/// </summary>
	AppAsciiMorph asciiMorphBackground;

    public APPcredits2()
    {
        Init();
        this.allowCursorDraw = false;
        AddVideoPlayback();
        // Added before the console and started hidden.
        asciiMorphBackground = this.AddSubView(new AppAsciiMorph()) as AppAsciiMorph;
        asciiMorphBackground.hidden = true;

        AddScrollConsole();
    }

    void AddVideoPlayback()
    {
        // Only the video's playback is used: its instruction, label, frame and progress bar are
        // hidden here, and drawVideo is switched off below.
        this.video = new APPvideo("psypawlowa", true, 1f, 0f)
        {
            APPINSTRUCTION = { hidden = true },
            APPLABEL = { hidden = true },
            APPFRAME = { hidden = true },
            progressBar = { hidden = true }
        };
        video.drawVideo = false;
        AddSubView(video);
    }

	void AddScrollConsole()
	{
		console = new APPscrollconsole();
		console.HideChatFrames();
		console.skippable = true;
		console.leaveChatLocalizedString = "SKIP_ASCII_INPUT";
		AddSubView (console);

        // Covers the whole resolution from the start and stays until the queued action after the
        // 13.15 s wait kills it.
        SHGUIview blackRect = AddSubView(new SHGUIrect(0,0, SHGUI.current.resolutionX, SHGUI.current.resolutionY, '0','█', 2));

        console.AddWait(13.15f);
        // Runs only when the queue reaches it, so the cover disappears and the background appears
        // in the same step.
        console.AddAction(() => { blackRect.Kill(); asciiMorphBackground.hidden = false; });
		
		AddCreditedLine("GALLARIX", string.Empty);
		console.AddEmptyLine(0f);
		AddCreditedLine("game director", "Adrian Vale");
		AddCreditedLine("art director", "Bruno Hart");
		AddCreditedLine("programming", "Colin Marsh");
		AddCreditedLine("programming", "Dario Finch");
		AddCreditedLine ("story", "Elliot Crane");
		AddCreditedLine ("business", "Felix Grant");

        // Placed in the middle of the list, so the console's instructions change to quit-only
        // partway through the role credits.
        console.AddAction(() => { console.ShowOnlyQuitInstructions(); });

		AddCreditedLine ("PR", "Gavin Shore");
		AddCreditedLine("level design", "Hugo Lind");
		AddCreditedLine("3d art", "Ivan Reed");
		AddCreditedLine("3d art", "Jonas Pike");
		AddCreditedLine("sound", "Kevin Dorn");
		AddCreditedLine("additional animations", "Northline Animation");
		AddCreditedLine ("additinal credits", "Lena Frost|Milo Hayes|Nora Quill|Oscar Wren|Paula Voss|||||");
		console.AddPrompterToQueue("^Cw Huge thanks to all you guys, our beta backers :)!", 0.1f);
        console.AddEmptyLine(0.1f);
        console.AddEmptyLine(0.1f);
        console.AddEmptyLine(0.1f);

        console.AddWait(3f);

        // The backer list is read as a text resource and turned into queued lines by AddBackers.
        AddBackers(Resources.Load("backerlist").ToString());

		console.AddEmptyLine(0.5f);
		console.AddEmptyLine(0.5f);
		console.AddEmptyLine(0.5f);
		console.AddEmptyLine(0.5f);
		console.AddEmptyLine(0.5f);

		console.AddPrompterToQueue(" THANKS FOR YOUR SUPPORT. YOU ARE AWESOME.", 0.1f);
		console.AddPrompterToQueue(" THIS GAME WOULDN'T BE POSSIBLE WITHOUT YOU.", 0.1f);
		console.AddPrompterToQueue(" GALLARIX TEAM SALUTES YOU.", 0.1f);
	}

	/// <summary>
	/// Queues each backer line as a fast prompter and wraps any line of 54 characters or more at
	/// word boundaries.
	/// </summary>
	void AddBackers(string backers)
	{
		string[] lines = backers.Split('\n');
		int maxChars = 54;

		for (int i = 0; i < lines.Length; i++)
		{
			// Lines under 54 characters pass through unchanged with the "^Cw " prefix.
			if (lines[i].Length < maxChars)
			{
				console.AddPrompterToQueueFaster("^Cw " + lines[i]);
			}
			else
			{
				// Words are appended to copy until the next one would push the length past 54;
				// then copy is queued and that word starts the next chunk. Example: copy at 50
				// characters plus a 6-letter word gives 56 > 54, so copy is flushed.
				string[] words = lines[i].Split(' ');
				string copy = " ";
				for (int v = 0; v < words.Length; v++)
				{
					if ((copy.Length + words[v].Length) > maxChars)
					{
                        console.AddPrompterToQueueFaster("^Cw " + copy);
						// A new chunk starts with the word itself, so only the first chunk carries
						// copy's initial leading space.
						copy = words[v];
					}
					else
					{
						copy += " " + words[v];
					}
				}
				// Queues whatever remains after the last word.
				console.AddPrompterToQueueFaster("^Cw" + copy);
			}
		}
	}

	/// <summary>
	/// Queues the role line, then one line for each '|'-separated entry in person. An empty person
	/// still yields one blank name line, because splitting an empty string gives one empty entry.
	/// </summary>
	void AddCreditedLine(string thing, string person)
	{
		SHGUIprompter prompter = console.AddPrompterToQueue("^Cw " + thing);
		prompter.backColor = 'x';

		string[] split = person.Split('|');
		int i = 0;
		for (; i < split.Length; i++)
		{
			// The second argument is 0.1 for a single entry and 0.5 when the role lists several.
			SHGUIprompter prompter2 = console.AddPrompterToQueue("^Cw " + split[i], split.Length <= 1 ? 0.1f : 0.5f);
			prompter2.backColor = 'x';
		}

		// At this point i equals the entry count, and an even count gets an extra short empty
		// line. The additional-credits entry splits into ten pieces (five names and five empty
		// ones), so it gets one; a single name does not.
		if (i % 2 == 0)
		{
			console.AddEmptyLine(0.1f);
		}

		// Every credit ends with this longer empty line.
		console.AddEmptyLine(2f);

	}

	public override void ReactToInputKeyboard (SHGUIinput key)
	{
		base.ReactToInputKeyboard (key);
		// Escape closes the credits at once.
		if (key == SHGUIinput.esc)
		{
			this.Kill();
		}
	}

	public override void ReactToInputMouse (int x, int y, bool clicked, SHGUIinput scroll)
	{
		base.ReactToInputMouse (x, y, clicked, scroll);
	}
}
