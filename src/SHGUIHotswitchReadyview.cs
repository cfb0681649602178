/*
 * Flashes a full screen of repeated "HOTSWITCH READY" text for a quarter second. The constructor
 * plays the StaticPunch camera effect and puts the wrapped text inside a temporary view that lasts
 * showTime seconds. Redraw counts the same time down and then kills this view, with fadeOut
 * preventing a second Kill.
 */
using Utilities.CameraEffects;
using UnityEngine;

public class SHGUIHotswitchReadyview : SHGUIview
{
	private char[,] textToShow;

	private string text = "HOTSWITCH READY";

	private float currTime;

	private float showTime = 0.25f;

	private bool fadeOut;

	public SHGUIHotswitchReadyview()
	{
		Init();
		allowCursorDraw = false;
		interactable = false;
		dontDrawViewsBelow = false;
		SHGUIview tempView = new SHGUItempview(showTime);
		tempView.allowCursorDraw = false;
		tempView.interactable = false;
		tempView.dontDrawViewsBelow = false;
		CameraEffectsManager.Instance["StaticPunch"].Play();
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		// 130 copies of the 16-character phrase give 2080 characters; wrapped to a width of 160,
		// that is 13 full rows.
		for (int i = 0; i < 130; i++)
		{
			stringBuilder.Append("HOTSWITCH READY ");
		}
		SHGUItext readyText = new SHGUItext(stringBuilder.ToString(), 0, 0, 'w', false);
		readyText.allowCursorDraw = false;
		readyText.interactable = false;
		readyText.dontDrawViewsBelow = false;
		readyText = readyText.BreakTextForLineLength(SHGUI.current.resolutionX);
		readyText.overrideFadeOutSpeed = 20f;
		tempView.AddSubView(readyText);
		AddSubView(tempView);
		currTime = showTime;
	}

	public override void Redraw(int offx, int offy)
	{
		base.Redraw(offx, offy);
		if (!hidden)
		{
			currTime -= Time.unscaledDeltaTime;
			if (currTime < 0f && !fadeOut)
			{
				FadeOutView();
				Kill();
			}
		}
	}

	private void FadeOutView()
	{
		fadeOut = true;
	}
}
