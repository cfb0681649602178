/*
 * Shows the same box-and-timer modal as the story reset, but writes progress values instead.
 * Counting starts once the view has faded in. With under a second left it marks the text
 * completed, removes the indicator, sets the played, last-level, finished-level, kill-count, story
 * and unlock values plus folder tag 1337 in SaveManager, and saves. At zero the view kills itself.
 * Esc before completion pops the view and nothing is written.
 */
using UnityEngine;

public class APPUnlockEverything : SHGUIview
{
	private float timer = 3.5f;

	private SHGUItext infoText;

	private SHGUILoadingIndicator indicator;

	private bool completed;

	public APPUnlockEverything()
	{
		this.dontDrawViewsBelow = false;
		int width = 32;
		int margin = 1;
		SHGUIview sHGUIview = this.AddSubView( new SHGUIview() );
		sHGUIview.x = SHGUI.current.resolutionX / 2 - width / 2;
		sHGUIview.y = SHGUI.current.resolutionY / 2 - 4;
		sHGUIview.AddSubView( new SHGUIrect( 0, 0, width, 4, '0', ' ', 2 ) );
		sHGUIview.AddSubView( new SHGUIframe( 0, 0, width, 4, 'w', null ) );
		this.infoText = new SHGUItext( "UNLOCKING IN PROGRESS", 1 + margin, 2, 'w', false );
		sHGUIview.AddSubView( this.infoText );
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
		// The completed flag keeps the save writes from repeating on later frames.
		if ( this.timer < 1f && !this.completed )
		{
			this.completed = true;
			this.infoText.PunchIn( 0f );
			this.infoText.text = "  UNLOCKING COMPLETED";
			this.indicator.Kill();
			SaveManager.Instance.SetValue( "WasPlayedBefore", true );
			SaveManager.Instance.SetValue( "lastPlayedLevel", new LevelInfo
			{
				SceneFileName = "BeltatixTraitorElevator_P"
			} );
			SaveManager.Instance.SetValue( "highestfinishedLevel", LocalizationAccessHelperExtensions.T( "GameData.Story.Level.name.HACKERG_LVL" ) );
			SaveManager.Instance.SetValue( "totalKills", 9999 );
			SaveManager.Instance.SetValue( "storyFinished", true );
			SaveManager.Instance.SetValue( "unlockEverything", true );
			SaveManager.Instance.AddUnlockedFolderTag( 1337 );
			// Each endless level gets its own key, the scene file name followed by
			// "endlessKillCount".
			foreach ( LevelInfo current in LevelSetup.EndlessLevels )
			{
				SaveManager.Instance.SetValue( current.SceneFileName + "endlessKillCount", 9999 );
			}
			// Save runs after every SetValue so all the values are persisted together.
			SaveManager.Instance.Save();
		}
		if ( this.timer < 0f )
		{
			this.Kill();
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
