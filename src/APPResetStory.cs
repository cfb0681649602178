/*
 * Shows a "resetting story" box with a loading indicator and runs a timed countdown. When the
 * countdown ends, it resets the story, marks the game as played, zeroes every endless level's kill
 * count and saves. Pressing Esc first pops the view.
 */
using Assets.Scripts;
using UnityEngine;

public class APPResetStory : SHGUIview
{
	private SHGUItext infoText;

	private SHGUILoadingIndicator indicator;

	private bool completed;

	/// <summary>
	/// With 3.5 seconds, the reset happens once under 1 second remains (after 2.5 seconds), and
	/// closing happens at zero, so the "completed" text shows for about one second.
	/// </summary>
	private float timer = 3.5f;

	public APPResetStory()
	{
		dontDrawViewsBelow = false;
		int width = 32;
		int margin = 1;
		SHGUIview sHGUIview = AddSubView(new SHGUIview());
		sHGUIview.x = SHGUI.current.resolutionX / 2 - width / 2;
		sHGUIview.y = SHGUI.current.resolutionY / 2 - 4;
		sHGUIview.AddSubView(new SHGUIrect(0, 0, width, 4, '0', ' ', 2));
		sHGUIview.AddSubView(new SHGUIframe(0, 0, width, 4, 'w'));
		infoText = new SHGUItext(LocalizationAccessHelperExtensions.T("APPResetStory.01.RESETTING_STORY_IN_PROGRESS"), 1 + margin, 2, 'w', false);
		sHGUIview.AddSubView(infoText);
		indicator = new SHGUILoadingIndicator(29 + margin, 2, 0.05f, 'w');
		sHGUIview.AddSubView(indicator);
		sHGUIview.AddSubView(new SHGUItext(LocalizationManager.Instance.GetLocalized("CANCEL_INPUT"), width - 3, 4, 'w', false).GoFromRight());
	}

	public override void Update()
	{
		base.Update();
		// The countdown starts only after the fade-in.
		if (!(fade < 0.99f))
		{
			timer -= Time.unscaledDeltaTime;
			if (timer < 1f && !completed)
			{
				// The completed flag makes the story reset and the text swap run only once.
				completed = true;
				infoText.PunchIn(0f);
				infoText.text = LocalizationAccessHelperExtensions.T("APPResetStory.02.RESETTING_STORY_COMPLETED");
				indicator.Kill();
				SaveManager.Instance.ResetStory();
			}
			if (timer < 0f)
			{
				// A temporary view is queued, a FirstLaunch component is added and APPkill is
				// pushed before this view kills itself and saves.
				SHGUI.current.AddViewToQueue(new SHGUItempview(2f));
				SHGUI.current.gameObject.AddComponent<FirstLaunch>();
				SHGUI.current.AddViewOnTop(new APPkill());
				Kill();
				SaveManager.Instance.SetValue("WasPlayedBefore", true);
				foreach (LevelInfo endlessLevel in LevelSetup.EndlessLevels)
				{
					// Each kill count is stored under the scene file name followed by
					// "endlessKillCount".
					SaveManager.Instance.SetValue(endlessLevel.SceneFileName + "endlessKillCount", 0);
				}
				SaveManager.Instance.Save();
			}
		}
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (!fadingOut && key == SHGUIinput.esc)
		{
			SHGUI.current.PopView();
		}
	}
}
