/*
 * Appends a scripted sequence to the base timeline. It shows two prompter lines, a brain-scan
 * animation and three localized lines, then offers a choice before a spoiler screen. The spoiler
 * screen draws one ASCII art line by line into a console inside a full-screen rect, with start and
 * end sounds. It ends when the console drains or when the choice callback sets skipSpoilers.
 * Phases and speak-lab steps are appended in the order shown.
 */
using UnityEngine;
using System.Text;

public class Approaching3 : ApproachingBase {

	/// <summary>
	/// Seconds left until the next random punch of the lab during the scan. It starts at 0, so the
	/// first update punches at once. Both scan phases share it, so the second phase inherits
	/// whatever time is left from the first.
	/// </summary>
	private float speakLabTimerDuringBrainScan;

	void Start () {
		InitTimeline();
		InitSpeakLab();
		AddPrompterToSpeakLab("^H^O     ^O                                   ");
		AddPrompterToSpeakLab("^H^O     ^O^O                          ");

		AddBrainScanPhase();
		AddClearToSpeakLab(2f);
		AddWait(0.75f);

		// Both the choice callback and the spoiler phase's end condition close over this local, so
		// setting it ends the phase at its next check.
		bool skipSpoilers = false;

		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching3.01.OUAREOURTOOLNOWW4"));
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching3.02.WEWILLUSEYOUTOTAKEOVER_O"));
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching3.03.THEENEMYPYAIDW6"));
		AddClearToSpeakLab(16f);
		AddWait(0.5f);
		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching3.04.DOYOUNEEDMOREDETAILS"));
		AddChoiceToSpeakLab(null, () => { skipSpoilers = true; });

		SHGUIview container = new SHGUIrect(0,
			0, SHGUI.current.resolutionX, SHGUI.current.resolutionY, '0',
			' ', 2);
		container.overrideFadeInSpeed = 0.2f;

		APPscrollconsole console = new APPscrollconsole();
		// The console keeps its own 0.7 fade-in speed instead of following the container's 0.2.
		console.DisregardParentsFadeSpeeds = true;
		console.overrideFadeInSpeed = 0.7f;

		container.AddSubView(console);

		AudioSource spoilersSound = null;
		timeline.NewPhase()
		.OnStart(() => {
			// This block runs only when the phase starts, so the spoiler list and the random pick
			// are built then, not during Start.
			lastSpeakLab.SoftClear();
			lastSpeakLab.Punch(false, false);
			timeline.AddSubView(container);
			console.AddWait(1.00f);
			console.AddAction(() => {
				spoilersSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["SpoilersStart"],
					null, 0.50f, AudioManager.Instance.mixerInterfaceSFX, 128, true);
			});
			string[] spoilers = new string[] { "Spoilers01", "Spoilers02", "Spoilers07",
				"Spoilers08", "Spoilers09", "Spoilers10", "Spoilers11" };
			// Appends the culture code to each name. For example, with a code such as "en",
			// Spoilers07 becomes Spoilers07_en.
			for (int i = 0; i < spoilers.Length; i++)
				spoilers[i] = spoilers[i] + "_" + LocalizationLanguageSelector.GetCultureCode();
			// Seeding from the device identifier's hash ties the pick below to the device rather
			// than to time. It also reseeds UnityEngine.Random for every later call, including the
			// scan timers.
			UnityEngine.Random.seed = SystemInfo.deviceUniqueIdentifier.GetHashCode();
			// The integer Range excludes its upper bound, so the index runs from 0 to 6 across the
			// seven names.
			AsciiArtLineByLine(console, spoilers[UnityEngine.Random.Range(0, spoilers.Length)],
				0.016f, 'z', false);
			console.AddAction(() => {
				// The start sound is faded out only if PlayClip returned a source.
				if (spoilersSound != null) {
					AudioManager.Instance.FadeoutAndDestroy(spoilersSound.gameObject, 1f);
				}
				AudioManager.Instance.PlayClip(AudioManager.AudioClips["SpoilersEnd"],
					null, 0.30f, AudioManager.Instance.mixerInterfaceSFX, 128, true);
			});
		})
		.EndCondition(() => { return (console.isEmptyAndFinished || skipSpoilers); })
		.OnUpdate(() => {
			lastSpeakLab.Punch(true);
			// Each update punches the lab and pads it with blank prompters until it holds 32
			// views, which keeps it filled while the spoilers play.
			if (lastSpeakLab.views.Count < 32) {
				lastSpeakLab.AddPrompter("                                                                                                                                                                                                ");
			}
		})
		.OnEnd(() => {
			// Removes the container together with its console, then clears the lab over 6 seconds
			// before the closing line.
			container.Kill();
			lastSpeakLab.ClearViews(6f);
		});
		AddWait(0.5f);

		AddPrompterToSpeakLab(LocalizationAccessHelperExtensions.T("Approaching3.05.GETTOWORKW6"));
		EndSpeakLab();
		AddNextLevelPhase();
	}

	/// <summary>
	/// Adds three phases. The first is a 3-second scan that draws the cover with a progress value
	/// falling from 1 to 0. The second is a 2-second hold with the cover at 0 and faster punches.
	/// The third is a 1.5-second pause that ends by killing the brain and its background.
	/// </summary>
	private void AddBrainScanPhase() {
		// The lab is captured here so that the scan lambdas keep punching this lab even if
		// lastSpeakLab changes later.
		APPspeaklab lab = lastSpeakLab;
		string brainRaw = SHGUI.current.GetASCIIartByName("BrainFilled");
		SHGUItext brainView = SHGUI.current.GetCenteredAsciiArt("BrainFilled", 32, 12);

		timeline.dontDrawViewsBelow = false;
		SHGUIanimationphase scanFinish = timeline.NewPhase();
		string brainCover = PrepareCoverStringForASCIIArt(brainRaw);
		SHGUIview brainFrame = new SHGUIview();
		SHGUIframe brainFrameFrame = new SHGUIframe(
			-1, -1, 25, 10, 'z');
		SHGUIrect brainBg = new SHGUIrect(0,
			0, 25, 10, '0',
			SHGUI.NonBreakingSpace, Mode: 2);
		brainBg.AddSubView(brainFrameFrame);
		brainFrame.AddSubView(brainBg);
		scanFinish
		.OnStart(() => {
			brainView.PunchIn(-1.00f);
			brainBg.PunchIn(0.70f);
			timeline.AddSubView(brainView);
			timeline.AddSubViewBottom(brainFrame);
			// Copies the centered art's position so that the frame, added at the bottom, sits
			// behind the brain.
			brainFrame.x = brainView.x;
			brainFrame.y = brainView.y;
		})
		.OnRedraw(() => {
			SHGUI.current.DrawTextProgress(brainCover,
				brainView.x, brainView.y, '0',
				1f - timeline.GetProgress(),
				12);
		})
		.OnUpdate(() => {
			// Unscaled time keeps the countdown running under slow motion. Each time it fires it
			// resets to between 0.2 and 0.7 seconds; in the hold phase this becomes 0.1 to 0.15
			// seconds.
			speakLabTimerDuringBrainScan -= Time.unscaledDeltaTime;
			if (speakLabTimerDuringBrainScan < 0) {
				lab.Punch();
				speakLabTimerDuringBrainScan = 0.2f + UnityEngine.Random.Range(0f, 0.5f);
			}
		})
		.OnEnd(() => {
		})
		.EndAfter(3f);
		timeline.NewPhase()
		.OnStart(() => {
			brainView.PunchIn(0f);
		})
		.OnRedraw(() => {
			SHGUI.current.DrawTextProgress(brainCover,
				brainView.x, brainView.y, '0',
				0f,
				12);
		})
		.OnUpdate(() => {
			speakLabTimerDuringBrainScan -= Time.unscaledDeltaTime;
			if (speakLabTimerDuringBrainScan < 0) {
				lab.Punch(true);
				speakLabTimerDuringBrainScan = 0.1f + UnityEngine.Random.Range(0f, 0.05f);
			}
		})
		.OnEnd(() => {
		})
		.EndAfter(2f);
		timeline.NewPhase()
		.OnEnd(() => {
			brainView.Kill();
			brainBg.Kill();
		})
		.EndAfter(1.5f);
	}

	/// <summary>
	/// Newlines and spaces are kept, and every other character becomes a non-breaking space, so the
	/// cover takes the art's shape. For example, "#a \n" becomes two non-breaking spaces, a space
	/// and a newline.
	/// </summary>
	private string PrepareCoverStringForASCIIArt(string asciiArt) {
		StringBuilder cover = new StringBuilder();
		for (int i = 0; i < asciiArt.Length; i++) {
			if (asciiArt[i] == '\n') {
				cover.Append('\n');
			} else if (asciiArt[i] == ' ') {
				cover.Append(' ');
			} else {
				cover.Append(SHGUI.NonBreakingSpace);
			}
		}
		return cover.ToString();
	}
}
