/*
 * Shows an intermission app for a LevelInfo, then starts loading the level's scene once that
 * intermission has finished. SetLevelInfo chooses the intermission. A supplied loading view is
 * wrapped in a plain INTERapp. Otherwise a type is resolved by name, and INTERmissing is used when
 * that lookup fails. Update marks loading as allowed when the intermission is null or finished. On
 * the following frame it configures LevelSetup and starts the async load, guarded by a static flag
 * so that a second launcher does not start another load. In mock mode nothing is loaded and the
 * view kills itself instead.
 */
using System;
using Utilities.CameraEffects;
using UnityEngine;

public class APPlaunchlevel : SHGUIview
{
	protected LevelInfo level;

	private bool allowLevelLoad;

	public bool isMock;

	private INTERapp intermissionApp;

	private SHGUIview forcedLoadingView;

	public string forceInterAppName = string.Empty;

	public static bool IsLoadingAlreadyInProgress = false;

	public APPlaunchlevel(LevelInfo Level, SHGUIview forcedLoadingView)
	{
		base.dontDrawViewsBelow = false;
		base.allowCursorDraw = false;
		this.forcedLoadingView = forcedLoadingView;
		SetLevelInfo(Level);
		TextManager.THIS.Active = false;
		TextManager.THIS.Clear();
		overrideFadeInSpeed = 1f;
	}

	public APPlaunchlevel(LevelInfo Level, string forceInterAppName = "")
	{
		base.dontDrawViewsBelow = false;
		base.allowCursorDraw = false;
		this.forceInterAppName = forceInterAppName;
		SetLevelInfo(Level);
		TextManager.THIS.Active = false;
		TextManager.THIS.Clear();
		overrideFadeInSpeed = 1f;
	}

	public void SetLevelInfo(LevelInfo L)
	{
		level = L;
		if (forcedLoadingView != null)
		{
			intermissionApp = new INTERapp();
			intermissionApp.AddSubInterApp(forcedLoadingView);
			AddSubView(intermissionApp);
			return;
		}
		// Name priority: forceInterAppName wins over level.interapp, and "INTERscramble" is used
		// when both are empty.
		string text = ((level != null) ? level.interapp : null);
		if (string.IsNullOrEmpty(text))
		{
			text = "INTERscramble";
		}
		if (!string.IsNullOrEmpty(forceInterAppName))
		{
			text = forceInterAppName;
		}
		// A bare type name given to Type.GetType is searched only in the calling assembly and
		// mscorlib.
		System.Type type = System.Type.GetType(text);
		if (type != null)
		{
			INTERapp iNTERapp = Activator.CreateInstance(type) as INTERapp;
			intermissionApp = iNTERapp;
			AddSubView(intermissionApp);
		}
		else
		{
			intermissionApp = new INTERmissing();
			AddSubView(intermissionApp);
		}
	}

	public APPlaunchlevel SetFast()
	{
		if (intermissionApp != null)
		{
			intermissionApp.SetFast();
		}
		return this;
	}

	public APPlaunchlevel SetInstant()
	{
		return this;
	}

	public APPlaunchlevel SetMock()
	{
		isMock = true;
		return this;
	}

	public override void Update()
	{
		base.Update();
		// This block runs one frame after allowLevelLoad turns true, because the flag is set
		// further down in Update.
		if (allowLevelLoad && level != null && !IsLoadingAlreadyInProgress && !isMock)
		{
			IsLoadingAlreadyInProgress = true;
			LevelSetup.PrepareForLoadingLevel(level);
			LevelSetup.CurrentGameKills = 0;
			// An ID of -1 skips LoadLevel, and the supplied LevelInfo itself becomes the current
			// level.
			if (level.ID != -1)
			{
				LevelSetup.LoadLevel(level.ID);
			}
			else
			{
				LevelSetup.CurrentLevelInfo = level;
			}
			// These fields are copied after the current info is replaced, so the launcher's
			// component, id and flow control carry over.
			LevelSetup.CurrentLevelInfo.AdditionalComponent = level.AdditionalComponent;
			LevelSetup.CurrentLevelInfo.ID = level.ID;
			LevelSetup.CurrentLevelInfo.FlowControl = level.FlowControl;
			// The play count restarts only when the target scene differs from the one already
			// loaded.
			if (Application.loadedLevelName != level.SceneFileName)
			{
				LevelSetup.CurrentLevelPlayCount = 0;
			}
			CameraEffectsManager.Instance["BlackMenuIn"].Play();
			LevelSetup.StartAsyncLevelLoad(level.SceneFileName);
			Application.backgroundLoadingPriority = ThreadPriority.Low;
			if (LevelSetup.LoadingLevelOperation != null)
			{
				LevelSetup.LoadingLevelOperation.allowSceneActivation = true;
			}
			Debug.Log("starting load");
		}
		if (intermissionApp == null || intermissionApp.finished)
		{
			allowLevelLoad = true;
			if (isMock)
			{
				Kill();
			}
		}
		// Once loading is allowed, scene activation is kept enabled on every frame for as long as
		// an operation exists.
		if (allowLevelLoad && LevelSetup.LoadingLevelOperation != null && !isMock)
		{
			LevelSetup.LoadingLevelOperation.allowSceneActivation = true;
		}
	}

	public override void OnEnter()
	{
		CameraEffectsManager.Instance["SegwayIn"].Play();
		TextManager.THIS.Active = false;
		TextManager.THIS.Clear();
		base.OnEnter();
	}
}
