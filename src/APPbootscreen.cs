/*
 * Builds a timed boot sequence for a scroll console, all queued in the constructor: a startup
 * sound, a header line, four check lines, a run of blank lines, a logo sound and logo, a centered
 * description and a blinking launch line, then a 3 s wait. The broken flag picks other sounds,
 * shows two failed checks and scrambles the text. Enter closes the screen only once the queue has
 * emptied, and input is ignored while fading out.
 */
using System;

public class APPbootscreen : APPscrollconsole
{
	private bool broken;

	public APPbootscreen(bool broken = false)
	{
        this.broken = broken;
        // The delegate is handed to the console rather than run here, so the sound is tied to its
        // place in the sequence ahead of the header line.
        AddAction(delegate {
            string sound = broken ? "piOSLaunchBroken" : "piOSLaunch";
			AudioManager.Instance.PlayClip(AudioManager.AudioClips[sound], null, 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
        });

        AddPrompterToQueue("^Cw^m9Initializing piOS v2.1.01p", 0.3f, false);

		if (!broken) {
			AddEmptyLine(0.2f);
			AddPrompterToQueue("^Cz^m9Disk check:^m5^W1^m9 okay.", 0f, false);
			AddPrompterToQueue("^Cz^m9Memory check:^m5^W1^m9 okay.", 0f, false);
			AddPrompterToQueue("^Cz^m9VR gear check:^m5^W1^m9 okay.", 0f, false);
			AddPrompterToQueue("^Cz^m9Network check:^m5^W1^m9 okay.", 0f, false);
		} else {
			AddEmptyLine(1f);
			AddPrompterToQueue("^Cz^M1Disk check:^m5^W5^m9 ^Crfailed.", 0f, false);
			AddPrompterToQueue("^Cz^M1Memory check:^m5^W5^m9 ^Crfailed.", 0f, false);
			AddPrompterToQueue("^Cz^M1VR gear check:^m5^W5^m9 okay.", 0f, false);
			AddPrompterToQueue("^Cz^m9Network check:^m5^W1^m9 okay.", 0f, false);
		}

		// 24 blank lines at 0.03 s each add about 0.72 s of quick blank lines between the checks
		// and the logo.
		for (int i = 0; i < 24; i++) {
			AddEmptyLine(0.03f);
		}

        float delay = 0.1f;

		AddAction(delegate {
            string sound = broken ? "piOSShowLogoBroken" : "piOSShowLogo";
			AudioManager.Instance.PlayClip(AudioManager.AudioClips[sound], null, 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, true);
		});

		AsciiArtLineByLine(this, "piOS_logo", delay, 'w');

		AddTextToQueueCentered(string.Empty, delay, 'z');

        string text = "piOsBootScreen.01.Description".T();
		if (!broken) {
			AddTextToQueueCentered(text, delay, 'z');
		} else {
			AddTextToQueueCentered(StringScrambler.GetScrambledString(text, 0.75f, "▀ ▄ █ ▌ ▐░ ▒ ▓ ■▪"), delay, 'z');
		}

		string text2 = string.Empty;
        text2 = "piOsBootScreen.02.LaunchingFileCommander".T();
		// Seven rows, with the launch text at index 5: five blank rows above it and one below.
		for (int j = 0; j < 7; j++) {
			if (j == 5) {
				if (!broken) {
					AddTextToQueueCenteredBlinking(text2, delay, 'w');
				} else {
					AddTextToQueueCenteredBlinking(StringScrambler.GetScrambledString(text2, 0.7f, "▀ ▄ █ ▌ ▐░ ▒ ▓ ■▪"), delay, 'w');
				}
			} else {
				AddEmptyLine(delay);
			}
		}

		AddWait(3f);

        // Set only after everything is queued, so the view can end once the final 3 s wait has
        // drained.
        killOnEmptyQueue = true;
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (fadingOut) {
			return;
		}
		// Enter is ignored while items remain queued, so the sequence cannot be cut short.
		if (key == SHGUIinput.enter && queue.Count == 0) {
			Kill();
		}
	}

	protected void AsciiArtLineByLine(APPscrollconsole console, string artname, float lineDelay, char color)
	{
		string[] array = SHGUI.current.GetASCIIartByName(artname).Split(new char[1]
		{
			'\n'
		});

		// One left column for every line, taken from the first art line's width; for example
		// resolutionX 64 and a 20-character first line give xTo = 32 - 10 = 22.
		int xTo = SHGUI.current.resolutionX / 2 - array[0].Length / 2;
		for (int i = 0; i < array.Length; i++)
		{
			if (broken) {
				string prepend = string.Empty;
				// In broken mode roughly a quarter of lines (Random.value above 0.75) get five
				// leading spaces, so the logo looks torn sideways.
				if (UnityEngine.Random.value > 0.75f) {
					prepend = "     ";
				}
				console.AddTextToQueue(prepend + StringScrambler.GetScrambledString(array[i], 0.95f, "▀ ▄ █ ▌ ▐░ ▒ ▓ ■▪"), lineDelay, color, xTo);
				continue;
			}
			console.AddTextToQueue(array[i], lineDelay, color, xTo);
		}
	}

	/// <summary>
	/// Mouse input is swallowed with no effect.
	/// </summary>
	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
        if (fadingOut) {
            return;
        }
	}
}
