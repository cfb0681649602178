/*
 * Shows a centered, framed popup with a loading indicator while the constructor starts an
 * asynchronous Killstagram id request. After the view has faded in, Update counts down five
 * seconds. If no cached id exists by then, it adds a failure popup and stops checking. Otherwise
 * it pops the view, kills itself and opens the frontend user page built from the id and claim
 * token. Escape pops the view at any time unless it is fading out.
 */
using Assets.Scripts.Utilities;
using Assets.Scripts.Utilities.Replays;
using UnityEngine;

public class APPkillstagram : SHGUIview
{
	private const int TextOffset = 2;

	private SHGUIview _text;

	private SHGUIview _loadingIndicator;

	private SHGUIview _container;

	private bool _failedToReachServer;

	private float _timer = 5f;

	public APPkillstagram()
	{
		base.dontDrawViewsBelow = false;
		string text = "APPkillstagram.commandText.01.OPENING_KILLSTAGRAM".T();
		// The width covers the text, its 3-column left margin and room for the indicator. For
		// example, 20 characters give width 27, centered at resolutionX/2 - 13.
		int containerWidth = text.Length + 3 + 4;
		_container = AddSubView(new SHGUIview());
		_container.x = SHGUI.current.resolutionX / 2 - containerWidth / 2;
		_container.y = SHGUI.current.resolutionY / 2 - 4;
		_container.AddSubView(new SHGUIrect(0, 0, containerWidth, 4, '0'));
		_container.AddSubView(new SHGUIframe(0, 0, containerWidth, 4, 'r'));
		_container.AddSubView(new SHGUItext(text, 3, TextOffset));
		// The text spans columns 3 to length+2, so the indicator at length+4 leaves one blank
		// column after it.
		_container.AddSubView(new SHGUILoadingIndicator(text.Length + TextOffset + 2, TextOffset, 0.05f));
		_container.AddSubView(new SHGUItext(LocalizationManager.Instance.GetLocalized("CANCEL_INPUT"), containerWidth - 3, 4).GoFromRight());
		KillstagramIdManager.Instance.AcquireKillstagramIdAsync();
	}

	public override void Update()
	{
		base.Update();
		if (_failedToReachServer)
		{
			return;
		}
		if (fade < 0.99f)
		{
			return;
		}
		// The countdown uses unscaled time, so a zero timeScale does not stall it. It only runs
		// once fade-in is nearly complete.
		_timer -= Time.unscaledDeltaTime;
		if (_timer < 0f && !fadingOut)
		{
			if (string.IsNullOrEmpty(KillstagramIdManager.Instance.GetCachedKillstagramId()))
			{
				// Setting this flag makes later Updates return early, so the failure popup is
				// built only once.
				_failedToReachServer = true;
				string text = "APPkillstagram.commandText.02.FAILED_TO_REACH_SERVER".T();
				int containerWidth = text.Length + 4 + 1;
				_container = AddSubView(new SHGUIview());
				_container.x = SHGUI.current.resolutionX / 2 - containerWidth / 2;
				_container.y = SHGUI.current.resolutionY / 2 - 4;
				_container.AddSubView(new SHGUIrect(0, 0, containerWidth, 4, '0'));
				_container.AddSubView(new SHGUIframe(0, 0, containerWidth, 4, 'r'));
				_container.AddSubView(new SHGUItext(text, 3, TextOffset));
				_container.AddSubView(new SHGUItext(LocalizationManager.Instance.GetLocalized("CANCEL_INPUT"), containerWidth - 3, 4).GoFromRight());
			}
			else
			{
				SHGUI.current.PopView();
				Kill();
				Application.OpenURL(KillstagramController.FrontendAddress + string.Format("/u/{0}/{1}", KillstagramIdManager.Instance.GetCachedKillstagramId(), KillstagramIdManager.Instance.GetCachedKillstagramClaimToken()));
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
