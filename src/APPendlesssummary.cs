/*
 * Builds the end-of-run summary for endless play. Show, called after the public fields are set,
 * adds mode-specific result lines from the top of the screen and input prompts from the bottom.
 * Each line or figlet block is wrapped in a delayed fader. Separate counters for each side track
 * the next row and a delay that grows by 0.5 s per item, so both sides appear one item at a time.
 */
using UnityEngine;


public class APPendlesssummary: SHGUIview
{

	/// <summary>
	/// Next free row and stagger count for the top block; the bottom pair counts rows up from the
	/// last screen row.
	/// </summary>
	int topLine = 0;
	int topDelay = 0;
	int bottomLine = 0;
	int bottomDelay = 0;
	public EndlessControl.EndlessMode mode;
	/// <summary>
	/// float.MaxValue means there is no earlier best time, so no best-time line is shown.
	/// </summary>
	public float oldPersonalBestTime = float.MaxValue;
	public float time = 0;
	public int score = 0;
	public int oldPersonalBestScore = 0;
	public bool failed = false;
	public bool isTimedRealTime = false;
	public bool showReplayEditInfo = false;
	public bool showNewModeUnlocked = false;
	public bool showNewArenaUnlocked = false;

    public APPendlesssummary()
    {
		allowCursorDraw =false;
        this.Init ();
    }

	public void Show()
	{
		if (mode == EndlessControl.EndlessMode.Standard)
		{
			AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.01.ENDLESS"));
			AddTopLine (string.Empty);
			AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.02.YOU_SCORED"));
			AddTopLine (string.Empty);
			AddFigletTextTop (score + string.Empty);
			// An equal score counts as a new personal best. A lower score shows the old best, but
			// only when the old best is not 0. Example: score 12 with best 15 shows the best of
			// 15; score 15 with best 15 shows new personal best.
			if (score < oldPersonalBestScore)
			{
				if (oldPersonalBestScore != 0) AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.03.PERSONAL_BEST") + " " + oldPersonalBestScore);
			}
			else
			{
				AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.04.NEW_PERSONAL_BEST"));

			}
		}
		else if (mode == EndlessControl.EndlessMode.RaceToKillCount)
		{
			AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.05.RACE_TO_20_KILLS"));
			AddTopLine (string.Empty);
			if (!failed)
			{
				AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.06.IT_TOOK_YOU"));
				AddTopLine (string.Empty);
				// ".00" gives two decimals and no forced leading digit: 7.5 shows as "7.50" and
				// 0.5 as ".50".
				AddFigletTextTop (time.ToString (".00") + "s");
			}
			else
			{
				AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.07.YOU_DIDN_T_MAKE_IT"));
				AddTopLine (string.Empty);
				// The failure banner uses the smaller font when the language is German.
				AddFigletTextTop (LocalizationAccessHelperExtensions.T("APPendlesssummary.08.FAILED"), Settings.Instance.CurrentLanguage == LocalizationLanguageSelector.AvailableLanguage.DEU);
			}
			AddTopLine (string.Empty);
			// A failed run never counts as a new best.
			if (time < oldPersonalBestTime && !failed)
			{

				AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.04.NEW_PERSONAL_BEST"));
			}
			else
			{
				if (oldPersonalBestTime != float.MaxValue)
				{
					AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.03.PERSONAL_BEST") + " " + oldPersonalBestTime.ToString (".00") + "s");
				}
			}
		}
		else if (mode == EndlessControl.EndlessMode.TimedLimited)
		{
			if (!isTimedRealTime) AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.11.TIME_LIMIT_20_SECONDS"));
			else
			{
				AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.12.REAL_TIME_LIMIT_60_SECONDS"));
			}
			AddTopLine (string.Empty);
			AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.02.YOU_SCORED"));
			AddTopLine (string.Empty);
			AddFigletTextTop (score + string.Empty);
			AddTopLine (string.Empty);
			if (score < oldPersonalBestScore)
			{
				if (oldPersonalBestScore != 0) AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.03.PERSONAL_BEST") + " " + oldPersonalBestScore);
			}
			else
			{
				AddTopLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.04.NEW_PERSONAL_BEST"));

			}
		}

		// The first bottom line added sits on the last row, and later ones stack upward.
		AddBottomLine (LocalizationAccessHelperExtensions.T("ENDLESS_RESTART_INPUT"));
		AddBottomLine (LocalizationAccessHelperExtensions.T("ENDLESS_MENU_INPUT"));

		if (showReplayEditInfo)
		{
			AddBottomLine (LocalizationAccessHelperExtensions.T("KILLSTAGRAM_SHARE_INPUT"));
		}

		if (showNewArenaUnlocked)
		{
			AddBottomLine (string.Empty);
			AddBottomLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.16.NEW_ENDLESS_ARENA_UNLOCKED"), true);
		}

		if (showNewModeUnlocked)
		{
			// The two unlock notices share one blank separator.
			if (!showNewArenaUnlocked)AddBottomLine (string.Empty);
			AddBottomLine (LocalizationAccessHelperExtensions.T("APPendlesssummary.17.NEW_ENDLESS_MODE_UNLOCKED"), true);
		}
	}

	/// <summary>
	/// Wraps view in a delayed fader so it appears after delay seconds, and returns the wrapper.
	/// </summary>
	SHGUIview AddSubViewViaDelayedFader(SHGUIview view, float delay = 0)
	{
		SHGUIview delayedFader = new SHGUIdelayedfader(delay);
		delayedFader.AddSubView(view);
		this.AddSubView (delayedFader);

		return delayedFader;
	}

	public void AddFigletTextTop(string content, bool small = false)
	{
		if (content == null)
		{
			return;
		}
		FigletFontType fontType = FigletFontType.Banner3;
		if (small)
		{
			fontType = FigletFontType.Alphabet;
		}
		SHGUItext view = new SHGUItext(SHGUI.current.GetASCIIartFromFont(content, fontType), 0, topLine, 'w', false);
		view.y = topLine;

		// The delay is half a second per earlier top item, so the third top item waits 1.0 s.
		AddSubViewViaDelayedFader(view, topDelay * 0.5f);

		// A figlet block advances the row by its full height but the delay by only one step.
		topLine += view.CountLines ();
		topDelay++;
	}

	public void AddTopLine(string content)
	{
		if (content == null)
		{
			return;
		}

		SHGUIview prompter = new SHGUIprompter(0, topLine, 'w');
		((SHGUIprompter)prompter).SetInput(content, true);

		AddSubViewViaDelayedFader (prompter, topDelay * 0.5f);

		topLine ++;
		topDelay ++;
	}

	public void AddBottomLine(string content, bool blinking = false)
	{
		if (content == null)
		{
			return;
		}
		// Rows are counted from the bottom: with 24 rows, the first bottom line is on row 23 and
		// the second on row 22.
		SHGUIview prompter = new SHGUIprompter(0, SHGUI.current.resolutionY - 1 - bottomLine, 'w');
		((SHGUIprompter)prompter).SetInput(content, true);

		if (blinking)
		{
			// Blinking lines toggle every 0.6 s inside the fader.
			SHGUIview blinker = new SHGUIblinkview(0.6f);
			blinker.AddSubView (prompter);
			AddSubViewViaDelayedFader (blinker, bottomDelay * 0.5f);
		}
		else
		{
			AddSubViewViaDelayedFader (prompter, bottomDelay * 0.5f);
		}
		bottomLine++;
		bottomDelay ++;
	}

    public override void Update()
	{
		base.Update ();
	}

	public override void Redraw (int offx, int offy)
	{
		base.Redraw (offx, offy);
	}
}
