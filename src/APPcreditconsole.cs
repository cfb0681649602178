/*
 * Shows credit lines that appear one at a time and can be scrolled by hand. AddMessageToDisplay
 * stores text in messagesBackup, while messagesDisplay holds, at the same index, the view that
 * DisplayMessage builds when it reaches that line. After startDelay, Update uses a per-line timer
 * to reveal the next line, eases scrollIndex toward targetScrollIndex, clamps it and repositions
 * all built views. Up and down call Scroll, which makes scrolling manual for three seconds. Esc,
 * or reaching the last line with no manual scroll, kills the view.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class APPcreditconsole : SHGUIview
{
	public float lineTimer;

	public float manualScrollTimer = -1f;

	public float manualScrollTimerLong = 0.1f;

	public int startIndex;

	public int displayIndex;

	/// <summary>
	/// Visible row count, used both to keep the newest line at the bottom and to clamp scrolling.
	/// </summary>
	private int height = 22;

	public float scrollIndex;

	public float targetScrollIndex;

	public float startDelay;

	public float slowAppearTimer;

	public bool displayIndexReachedScrollableValue;

	public bool displayAllAfterManualScroll;

	public bool mute;

	private bool reachedEnd;

	public bool allowTutorial;

	public List<string> messagesBackup;

	public List<SHGUIview> messagesDisplay;

    public bool isMenuCredits;

	private float tutorialFlipTimer = 1f;

	private string[] tutorialTexts;

	private SHGUItext tutorialText;

	public bool center = true;

	private float desiredManualSpeed;

	private float currentManualSpeed;

    private int wait = 2;

	public APPcreditconsole()
	{
		allowCursorDraw = false;
		messagesBackup = new List<string>();
		messagesDisplay = new List<SHGUIview>();
	}

	/// <summary>
	/// Does nothing until a 't' line sets allowTutorial. The hint is hidden during manual scroll
	/// and otherwise flips between the two localized hints every 1.5 s.
	/// </summary>
	private void UpdateInstrictions()
	{
		if (!allowTutorial)
		{
			return;
		}
		if (tutorialText == null)
		{
			tutorialText = new SHGUItext(string.Empty, 62, 23, 'z', true).GoFromRight();
			AddSubView(tutorialText);
            tutorialText.hidden = true;
		}
		if (isScrollManual()) {
            tutorialText.hidden = true;
			return;
		} else {
            if (tutorialText.hidden) {
                tutorialText.hidden = false;
                tutorialText.PunchIn(0f);
            }
        }
		tutorialFlipTimer -= Time.unscaledDeltaTime;
		if (tutorialFlipTimer < 0f)
		{
			tutorialTexts = new string[]
			{
                LocalizationManager.Instance.GetLocalized("SCROLL_CREDITS_INPUT"), LocalizationManager.Instance.GetLocalized("SKIP_CREDITS_INPUT")
			};
			tutorialFlipTimer = 1.5f;
			// The current text decides which hint comes next; the strings are fetched again on
			// each flip.
			if (tutorialText.text == tutorialTexts[0])
			{
				tutorialText.text = tutorialTexts[1];
				tutorialText.x = 62;
				tutorialText.GoFromRight();
				tutorialText.PunchIn(0.5f);
				return;
			}
			tutorialText.text = tutorialTexts[0];
			tutorialText.x = 62;
			tutorialText.GoFromRight();
			tutorialText.PunchIn(0.5f);
		}
	}

	public void SetStartIndex(int index) {
		displayIndex = 0;
		for (int i = 0; i < index; i++) {
			DisplayMessage();
			displayIndex++;
		}
		startIndex = index;
		displayIndex = index;
		scrollIndex = index;
		targetScrollIndex = scrollIndex;
	}

	public void AddMessageToDisplay(string message)
	{
		messagesBackup.Add(message);
		// The null placeholder keeps both lists the same length, so one index addresses both.
		messagesDisplay.Add(null);
	}

	public APPcreditconsole SetStartDelay(float delay) {
		startDelay = delay;
		return this;
	}

	public override void Update()
	{
		startDelay -= Time.unscaledDeltaTime;
		if (startDelay > 0f)
		{
			return;
		}
		currentManualSpeed += (desiredManualSpeed - currentManualSpeed) / 1f;
		base.Update();
		UpdateInstrictions();
		manualScrollTimer -= Time.unscaledDeltaTime;
		manualScrollTimerLong -= Time.unscaledDeltaTime;
		// Closes 1/30 of the gap per frame; for example, with target 30 and scroll 0, scroll
		// becomes 1.0, then 1.97.
		scrollIndex += (targetScrollIndex - scrollIndex) / 30;
		// Outside manual scrolling, the target may not pass the last revealed line.
		if (targetScrollIndex > (float)displayIndex && manualScrollTimer < 0f)
		{
			targetScrollIndex = displayIndex;
		}
		lineTimer -= Time.unscaledDeltaTime;
		if (lineTimer < 0f)
		{
			DisplayMessage();
			displayIndex++;
			// Auto-follow starts once more than height lines have appeared since startIndex. With
			// displayIndex 40 and height 22, the target becomes 18.
			if (!isScrollManual() && displayIndexReachedScrollableValue && !reachedEnd)
			{
				targetScrollIndex = displayIndex - height;
			}
		}
		if (displayIndex - startIndex > height)
		{
			displayIndexReachedScrollableValue = true;
		}
		// After a manual scroll, lines below the view are revealed at once rather than by timer.
		// If any were added, the target is pushed three rows past the follow position, but only
		// after manualScrollTimerLong's 0.1 s runs out.
		if (displayAllAfterManualScroll && isScrollManual())
		{
			bool flag = false;
			while (scrollIndex > (float)(displayIndex - height - 2))
			{
				DisplayMessage();
				displayIndex++;
				flag = true;
			}
			if (flag && targetScrollIndex < (float)(displayIndex - height + 3) && manualScrollTimerLong < 0f)
			{
				targetScrollIndex = displayIndex - height + 3;
			}
		}
		// The target is reset along with scroll so easing cannot pull back past the limits of -1
		// and Count - height - 2.
		if (scrollIndex < -1f)
		{
			scrollIndex = -1f;
			targetScrollIndex = scrollIndex;
		}
		if (scrollIndex > (float)(messagesBackup.Count - height - 2))
		{
			scrollIndex = messagesBackup.Count - height - 2;
			targetScrollIndex = scrollIndex;
		}
		RefreshMessages();
		if (reachedEnd && !displayAllAfterManualScroll)
		{
            Kill();
		}
	}

	public bool isScrollManual()
	{
		return manualScrollTimer > 0f;
	}

	/// <summary>
	/// amount sets the desired speed, but the step applied is the eased current speed, forced to at
	/// least one row in amount's direction. Reversing direction first snaps the target to the
	/// current scroll. With onupdate true the manual timers are left alone.
	/// </summary>
	public void Scroll(int amount, bool onupdate = false)
	{
		if (startDelay > 0f)
		{
			return;
		}

		desiredManualSpeed = amount;

		int curSpeed = (int)currentManualSpeed;

		if (amount > 0) {
			curSpeed = Math.Max(1, curSpeed);
		} else if (amount < 0) {
			curSpeed = Math.Min(curSpeed, -1);
		}
			
		displayAllAfterManualScroll = true;
        if (!onupdate) {
			manualScrollTimer = 3f;
			manualScrollTimerLong = 0.1f;
		}
		if (curSpeed > 0)
		{
			if (targetScrollIndex < scrollIndex)
			{
				currentManualSpeed = 0;
				targetScrollIndex = scrollIndex;
			}
		}
		else if (curSpeed < 0 && targetScrollIndex > scrollIndex)
		{
			currentManualSpeed = 0;
			targetScrollIndex = scrollIndex;
		}
		targetScrollIndex += curSpeed;
	}

	/// <summary>
	/// Builds a line's view once. In text with '=', the first character before it is a tag. 'p'
	/// makes a prompter, and 'w' or 't' (which also enables the tutorial) sets the next delay from
	/// the digits after the tag in milliseconds, so "w1500=Text" waits 1.5 s. 'o' waits 4.5 s, or
	/// 2.5 s in menu credits. Other tags add text that is never stored, so it is not repositioned,
	/// and lines without '=' wait 0.3 s.
	/// </summary>
	private void DisplayMessage()
	{
		int num = displayIndex;
		// reachedEnd is set on the last index before any bounds check.
		if (num == messagesBackup.Count - 1)
		{
			reachedEnd = true;
		}
		if (num > 0 && num < messagesBackup.Count && messagesDisplay[num] == null)
		{
			SHGUIview sHGUIview = null;
			string text = messagesBackup[num];
			if (text.Contains('='))
			{
				string[] array = text.Split('=');
				string text2 = array[0];
				bool flag = false;
				if (text2[0] == 't')
				{
					allowTutorial = true;
					flag = true;
				}
				if (text2[0] == 'p')
				{
					SHGUIchatpositioner sHGUIchatpositioner = new SHGUIchatpositioner((!center) ? SHGUIchatposition.left : SHGUIchatposition.center);
					if (center)
					{
						sHGUIchatpositioner.x = SHGUI.current.GetCenterX(string.Empty);
					}
					SHGUIprompter sHGUIprompter = new SHGUIprompter(0, -1, 'w');
					sHGUIprompter.muteSounds = mute;
					sHGUIprompter.maxLineLength = 48;
					sHGUIprompter.SetInput(array[1], true);
					sHGUIchatpositioner.AddPrompter(sHGUIprompter);
					AddSubView(sHGUIchatpositioner);
					sHGUIview = sHGUIprompter;
				}
				else if (text2[0] == 'w' || flag)
				{
					string text3 = text2.Substring(1);
					int num2 = int.Parse(text3);
					lineTimer = (float)num2 / 1000f;
					sHGUIview = new SHGUItext(array[1], (!center) ? 0 : SHGUI.current.GetCenterX(array[1]), -1, 'w', true);
					AddSubView(sHGUIview);
				}
				else if (text2[0] == 'o')
				{
					lineTimer = 4.5f;
                    if (isMenuCredits) {
                        lineTimer = 2.5f;
                    }
					sHGUIview = new SHGUItext(array[1], (!center) ? 0 : SHGUI.current.GetCenterX(array[1]), -1, 'w', true);
					AddSubView(sHGUIview);
				}
				else
				{
					AddSubView(new SHGUItext(array[1], (!center) ? 0 : SHGUI.current.GetCenterX(array[1]), -1, 'w', true));
				}
			}
			else
			{
				lineTimer = 0.3f;
				sHGUIview = new SHGUItext(text, (!center) ? 0 : SHGUI.current.GetCenterX(text), -1, 'w', true);
				AddSubView(sHGUIview);
			}
			messagesDisplay[displayIndex] = sHGUIview;
		}
		RefreshMessages();
	}

	private void RefreshMessages()
	{
		for (int i = 0; i < messagesDisplay.Count; i++)
		{
			SHGUIview sHGUIview = messagesDisplay[i];
			if (sHGUIview != null)
			{
				sHGUIview.y = i - (int)scrollIndex;
			}
		}
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		base.ReactToInputKeyboard(key);
		if (key == SHGUIinput.up)
		{
			Scroll(-4);
            wait = 2;
		} else if (key == SHGUIinput.down) {
			Scroll(4);
            wait = 2;
		} else {
            // Any key other than up or down, Esc included, counts down wait; after two such keys
            // the desired manual speed drops to zero.
            wait--;
            if (wait <= 0)
            {
                desiredManualSpeed = 0;
            }
		}

		if (key == SHGUIinput.esc)
		{
			Kill();
		}
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		base.ReactToInputMouse(x, y, clicked, scroll);
	}

	public override void Redraw(int offx, int offy)
	{
		base.Redraw(offx, offy);
	}
}
