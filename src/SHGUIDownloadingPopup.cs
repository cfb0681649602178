/*
 * Shows a centered popup with a message and a progress bar that fills over DownloadingTime
 * seconds. The constructor builds all children but attaches none of them. Update counts
 * WaitBeforeDisplay down, then attaches them in AddChildren, which fires OnDownloadingStarted.
 * After that, Update fills the bar using unscaled time, then kills the popup and fires
 * OnDownloadingFinished.
 */
using System;
using UnityEngine;

public class SHGUIDownloadingPopup : SHGUIview
{
	public float DownloadingTime = 2f;

	private SHGUIframe frame;

	private int width = 36;

	private int height = 7;

	private SHGUIrect background;

	private SHGUIprogressbar downloadingBar;

	private SHGUItext message;

	private SHGUIline separator;

	public float WaitBeforeDisplay;

	private bool displayed;

	public SHGUIguruchatwindow chat;

	private float elapsedDownloadingTime;

	public Action OnDownloadingFinished;

	public Action OnDownloadingStarted;

	public SHGUIDownloadingPopup(string msg)
	{
		Init();
		chat = new SHGUIguruchatwindow(null);
		chat.SetContent(msg);
		chat.x = 1;
		chat.y = 3;
		chat.ShowInstantPunchIn();
		chat.frameElement.hidden = true;
		// The height grows with the message: a three-line prompt gives 4 + 3 = 7 rows.
		height = 4 + chat.GetPrompter().CountLines();
		x = SHGUI.current.GetCenterX(string.Empty) - width / 2 - 1;
		y = SHGUI.current.GetCenterY() - height / 2 - 2;
		background = new SHGUIrect(-1, 1, width + 1, height - 1, '█', '0', 2);
		frame = new SHGUIframe(0, 3, width, height, 'w');
		downloadingBar = new SHGUIprogressbar(0, 1, width - 2, string.Empty, string.Empty);
		(downloadingBar.frame as SHGUIframe).SetColor('w');
		message = new SHGUItext("message", 3, 1, 'z', false);
		message.BreakTextForLineLength(width - 2);
		overrideFadeOutSpeed = 2f;
		separator = new SHGUIline(0, width, 3, true, 'w');
		separator.SetStyle("├─┤");
	}

	public override void Update()
	{
		if (!displayed)
		{
			// The delay only runs down while the popup has no parent or its parent is the view
			// currently taking input.
			if (parent == null || (parent != null && parent.id == SHGUI.current.GetInteractableView().id))
			{
				WaitBeforeDisplay -= Time.unscaledDeltaTime;
			}
			if (WaitBeforeDisplay < 0f)
			{
				AddChildren();
				displayed = true;
			}
		}
		else
		{
			// Kill starts a fade-out, and returning here keeps the finished callback from firing
			// again on later frames.
			if (fadingOut)
			{
				return;
			}
			elapsedDownloadingTime += Time.unscaledDeltaTime;
			downloadingBar.currentProgress = Mathf.Clamp01(elapsedDownloadingTime / DownloadingTime);
			// With DownloadingTime 2, the bar is full at 2 s and the popup closes once elapsed
			// time passes 2.25 s.
			if (elapsedDownloadingTime > DownloadingTime + 0.25f)
			{
				Kill();
				if (OnDownloadingFinished != null)
				{
					OnDownloadingFinished();
				}
			}
		}
	}

	private void AddChildren()
	{
		if (OnDownloadingStarted != null)
		{
			OnDownloadingStarted();
		}
		AddSubView(background);
		AddSubView(frame);
		AddSubView(chat);
		AddSubView(downloadingBar);
		AddSubView(message);
		AddSubView(separator);
		PunchIn(0.5f);
	}
}
