/*
 * Shows a modal "resetting story" box, then restarts the game from the PCFirst scene when its
 * timer runs out. The timer runs only once the view has faded in (fade ≥ 0.99). With under a
 * second left, the text switches to the completed message and the loading indicator is removed. At
 * zero the view queues APPkill, clears weapon achievement stats if the manager exists, kills
 * itself, sets ForceFirstLaunch and pushes a level-launch view. Esc before that pops the view and
 * nothing is reset.
 */
using UnityEngine;

public class APPSoftReset : SHGUIview
{
	private float timer = 3.5f;

	private SHGUItext infoText;

	private SHGUILoadingIndicator indicator;

	private bool completed;

	public APPSoftReset()
	{
		this.dontDrawViewsBelow = false;
		string str = LocalizationAccessHelperExtensions.T( "APPResetStory.01.RESETTING_STORY_IN_PROGRESS" );
		int width = 32;
		int margin = 1;
		SHGUIview sHGUIview = this.AddSubView( new SHGUIview() );
		// Centres the 32-wide box; with a resolutionX of 64, for example, x = 32 - 16 = 16.
		sHGUIview.x = SHGUI.current.resolutionX / 2 - width / 2;
		sHGUIview.y = SHGUI.current.resolutionY / 2 - 4;
		sHGUIview.AddSubView( new SHGUIrect( 0, 0, width, 4, '0', ' ', 2 ) );
		sHGUIview.AddSubView( new SHGUIframe( 0, 0, width, 4, 'w', null ) );
		this.infoText = new SHGUItext( str, 1 + margin, 2, 'w', false );
		sHGUIview.AddSubView( this.infoText );
		// The indicator sits at column 30, inside the right edge of the 32-wide frame.
		this.indicator = new SHGUILoadingIndicator( 29 + margin, 2, 0.05f, 'w' );
		sHGUIview.AddSubView( this.indicator );
		sHGUIview.AddSubView( new SHGUItext( LocalizationManager.Instance.GetLocalized( "CANCEL_INPUT" ), width - 3, 4, 'w', false ).GoFromRight() );
	}

	public override void Update()
	{
		base.Update();
		if ( this.fade < 0.99f )
		{
			return;
		}
		this.timer -= Time.unscaledDeltaTime;
		if ( this.timer < 1f && !this.completed )
		{
			string str = LocalizationAccessHelperExtensions.T( "APPResetStory.02.RESETTING_STORY_COMPLETED" );
			this.completed = true;
			// The completed flag makes this swap happen once even though the timer keeps running
			// below 1.
			this.infoText.PunchIn( 0f );
			this.infoText.text = str;
			this.indicator.Kill();
		}
		if ( this.timer < 0f )
		{
			SHGUI.current.AddViewOnTop( new APPkill() );
			if ( AchievementManager.Instance != null )
			{
				AchievementManager.Instance.WeaponAchievement.ClearCurrentGameStats();
			}
			this.Kill();
			piOsMenuLauncher.ForceFirstLaunch = true;
			string fileName = "PCFirst";
			APPlaunchlevel g = new APPlaunchlevel( LevelSetup.GetLevelInfoBySceneFileName( fileName, 0 ), "INTERnone" );
			SHGUI.current.AddViewOnTop( g );
		}
	}

	public override void ReactToInputKeyboard( SHGUIinput key )
	{
		if ( this.fadingOut )
		{
			return;
		}
		if ( key == SHGUIinput.esc )
		{
			SHGUI.current.PopView();
		}
	}
}
