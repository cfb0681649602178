/*
 * Builds one settings folder screen in the commander list view. A derived screen calls
 * PrepereButtons to snapshot Settings.Instance into prevSettings and reset the selection, then
 * adds float, bool and enum rows through the Add*Value helpers. Keyboard and mouse input move one
 * selected index through the inherited buttons list and activate, increment or decrement the row
 * under it; left and right also refresh global shader values straight away. Leaving through Esc or
 * the "/.." row compares the live settings with the snapshot: if nothing changed the view is
 * popped, otherwise a yes/no dialog either saves or reverts. A language change is held in
 * TempLanguage and copied to CurrentLanguage only on save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class APPSettings : SHGUIcommanderview
{
	protected List<SHGUISettingsButton> settings;
	protected List<SHGUItext> settingsButtons;
	/// <summary>
	/// Selected row in the inherited buttons list. Index 0 is the "/.." up-folder row added in the
	/// constructor, and left/right do nothing while it is selected.
	/// </summary>
	protected int index;
	/// <summary>
	/// When true, confirming the save dialog sets Settings.GoToSettings and reloads the PCFirst
	/// scene instead of closing this view. It starts false.
	/// </summary>
	protected bool shouldRestart;
	private int left;
	private int width;
	private SHGUIview clock;
	private SHGUItext pathView;
	/// <summary>
	/// Snapshot filled by PrepereButtons. Both exit paths compare against it and the No answer
	/// reverts to it, so PrepereButtons must run before the user can leave the screen.
	/// </summary>
	private Settings prevSettings;

	public APPSettings( string name, string folderName )
	{
		// Extends the inherited path; for example folderName "video" appends "SETTINGS\VIDEO\".
		path = path + "SETTINGS\\" + folderName.ToUpper() + "\\";
		shouldRestart = false;
		// First row is the up-folder entry, padded to the same 12-character column plus separator
		// that ChangeNameToMenuName produces. Its callback repeats the Esc handling in
		// ReactToInputKeyboard.
		this.AddButtonView( new SHGUIcommanderbutton( "/..         │" + LocalizationAccessHelperExtensions.T( "MENU_UPFOL8CHARS" ), 'w', delegate( SHGUIcommanderbutton x )
		{
			if ( Settings.Instance.Compare( prevSettings ) )
			{
				SHGUI.current.PopView();
				return;
			}
			// The dialog gets its own host view with dontDrawViewsBelow off, so the settings list
			// stays visible behind the question.
			SHGUIview sHGUIview = new SHGUIview();
			sHGUIview.dontDrawViewsBelow = false;
			SHGUIchoice sHGUIchoice = new SHGUIchoice( LocalizationAccessHelperExtensions.T( "APPSettings.01.WOULD_YOU_LIKE_TO_APPLY_UNSAVED" ), 32, 10 );
			sHGUIchoice.SetOnYes( delegate
			{
				Settings.Instance.SaveSettigs();
				if ( this.shouldRestart )
				{
					// On the restart path this view is not killed; GoToSettings is set before the
					// asynchronous scene load begins.
					Settings.GoToSettings = true;
					SceneManager.LoadSceneAsync( "PCFirst" );
					if ( Settings.Instance.CurrentLanguage != Settings.Instance.TempLanguage )
					{
						Settings.Instance.CurrentLanguage = Settings.Instance.TempLanguage;
					}
				}
				else
				{
					if ( Settings.Instance.CurrentLanguage != Settings.Instance.TempLanguage )
					{
						Settings.Instance.CurrentLanguage = Settings.Instance.TempLanguage;
					}
					this.Kill();
					sHGUIview.Kill();
				}
			} );
			sHGUIchoice.SetOnNo( delegate
			{
				// No: restore the snapshot and throw away the staged language, then close both the
				// dialog and this view.
				Settings.Instance.RevertChanges( this.prevSettings );
				Settings.Instance.TempLanguage = Settings.Instance.CurrentLanguage;
				sHGUIview.Kill();
				this.Kill();
			} );
			sHGUIview.AddSubView( sHGUIchoice );
			SHGUI.current.AddViewOnTop( sHGUIview );
		} ).SetListLink( this ).SetData( LocalizationAccessHelperExtensions.T( "piOsMenu.directory.01.DIRECTORY" ) + " " + LocalizationAccessHelperExtensions.T( "piOsMenu.goUp.02.GO_UP" ) ) );
		this.settings = new List<SHGUISettingsButton>();
		this.settingsButtons = new List<SHGUItext>();
	}

	/// <summary>
	/// Pads with spaces to 12 characters and appends "│". For example "Volume" (6 chars) gets 6
	/// spaces and then the bar, 13 characters in all. Longer names are not cut.
	/// </summary>
	public string ChangeNameToMenuName( string name )
	{
		while ( name.Length < 12 )
		{
			name += " ";
		}
		name += "│";
		return name;
	}

	protected void PrepereButtons()
	{
		// Fills prevSettings by ref and puts the selection back on row 0.
		Settings.Instance.Clone( ref this.prevSettings );
		this.index = 0;
	}

	/// <summary>
	/// Creates the row with its step and min/max range, links it to this list, stores the
	/// description as its data and registers it. The button is returned so the caller can configure
	/// it further.
	/// </summary>
	public SHGUIFloatButton AddFloatValue( string fieldName, float savedValue, float step, float min, float max, string description, string displayName = null, Action activate = null, Action deactivate = null, Action increment = null, Action decrement = null )
	{
		displayName = this.ChangeNameToMenuName( displayName );
		SHGUIFloatButton sHGUIFloatButton = new SHGUIFloatButton( fieldName, savedValue, step, min, max, displayName, activate, deactivate, increment, decrement );
		this.AddButtonView( sHGUIFloatButton.SetListLink( this ).SetData( description ) );
		return sHGUIFloatButton;
	}

	public SHGUIBoolButton AddBoolValue( string fieldName, bool savedValue, string description, string displayName = null, Action activate = null, Action deactivate = null, Action increment = null, Action decrement = null, Action change = null )
	{
		displayName = this.ChangeNameToMenuName( displayName );
		SHGUIBoolButton sHGUIBoolButton = new SHGUIBoolButton( fieldName, savedValue, displayName, activate, deactivate, increment, decrement, change );
		this.AddButtonView( sHGUIBoolButton.SetListLink( this ).SetData( description ) );
		return sHGUIBoolButton;
	}

	/// <summary>
	/// Same as the other helpers, but the names in hidden are passed to the enum button.
	/// </summary>
	public SHGUIEnumButton<T> AddEnumValue<T>( string fieldName, T savedValue, string description, string displayName = null, Action activate = null, Action deactivate = null, Action increment = null, Action decrement = null, params string[] hidden ) where T : struct, IComparable, IFormattable, IConvertible
	{
		displayName = this.ChangeNameToMenuName( displayName );
		SHGUIEnumButton<T> sHGUIEnumButton = new SHGUIEnumButton<T>( fieldName, savedValue, displayName, activate, deactivate, increment, decrement, hidden );
		this.AddButtonView( sHGUIEnumButton.SetListLink( this ).SetData( description ) );
		return sHGUIEnumButton;
	}

	public override void ReactToInputKeyboard( SHGUIinput key )
	{
		if ( key == SHGUIinput.esc )
		{
			if ( Settings.Instance.Compare( this.prevSettings ) )
			{
				SHGUI.current.PopView();
			}
			else
			{
				// The selected row is deactivated before the dialog opens so it stops taking input
				// underneath.
				this.buttons[ this.index ].Deactiavate();
				SHGUIview sHGUIview = new SHGUIview();
				sHGUIview.dontDrawViewsBelow = false;
				SHGUIchoice sHGUIchoice = new SHGUIchoice( LocalizationAccessHelperExtensions.T( "APPSettings.01.WOULD_YOU_LIKE_TO_APPLY_UNSAVED" ), 32, 10 );
				sHGUIchoice.SetOnYes( delegate
				{
					Settings.Instance.SaveSettigs();
					if ( this.shouldRestart )
					{
						if ( Settings.Instance.CurrentLanguage != Settings.Instance.TempLanguage )
						{
							Settings.Instance.CurrentLanguage = Settings.Instance.TempLanguage;
						}
						Settings.GoToSettings = true;
						SceneManager.LoadSceneAsync( "PCFirst" );
					}
					else
					{
						if ( Settings.Instance.CurrentLanguage != Settings.Instance.TempLanguage )
						{
							Settings.Instance.CurrentLanguage = Settings.Instance.TempLanguage;
						}
						this.Kill();
						sHGUIview.Kill();
					}
				} );
				sHGUIchoice.SetOnNo( delegate
				{
					Settings.Instance.RevertChanges( this.prevSettings );
					Settings.Instance.TempLanguage = Settings.Instance.CurrentLanguage;
					sHGUIview.Kill();
					this.Kill();
				} );
				sHGUIview.AddSubView( sHGUIchoice );
				SHGUI.current.AddViewOnTop( sHGUIview );
			}
		}
		if ( key == SHGUIinput.enter )
		{
			this.buttons[ this.index ].OnChange();
		}
		if ( key == SHGUIinput.up )
		{
			this.buttons[ this.index ].Deactiavate();
			this.buttons[ this.index ].highlighted = false;
			this.index--;
			// The clamp holds the index inside the list, so pressing up on row 0 stays there. Rows
			// whose prefix contains "Apply" are only highlighted, never activated, and moving up
			// never activates row 0.
			this.index = Mathf.Clamp( this.index, 0, this.buttons.Count - 1 );
			if ( this.index != 0 && !this.buttons[ this.index ].prefix.Contains( "Apply" ) )
			{
				this.buttons[ this.index ].Activate();
			}
			this.buttons[ this.index ].highlighted = true;
		}
		else if ( key == SHGUIinput.down )
		{
			this.buttons[ this.index ].Deactiavate();
			this.buttons[ this.index ].highlighted = false;
			this.index++;
			this.index = Mathf.Clamp( this.index, 0, this.buttons.Count - 1 );
			if ( !this.buttons[ this.index ].prefix.Contains( "Apply" ) )
			{
				this.buttons[ this.index ].Activate();
			}
			this.buttons[ this.index ].highlighted = true;
		}
		// Left and right are ignored on the up-folder row. publicUpdate runs after each change so
		// shader-driven settings show their new value at once.
		if ( key == SHGUIinput.left && this.index != 0 )
		{
			this.buttons[ this.index ].Decrement();
			GlobalShaderValueControl.Instance.publicUpdate();
		}
		else if ( key == SHGUIinput.right && this.index != 0 )
		{
			this.buttons[ this.index ].Increment();
			GlobalShaderValueControl.Instance.publicUpdate();
		}
		// Esc is kept from the base handler because the dialog logic above already handled it.
		if ( key != SHGUIinput.esc )
		{
			base.ReactToInputKeyboard( key );
		}
	}

	public override void ReactToInputMouse( int x, int y, bool clicked, SHGUIinput scroll )
	{
		if ( this.fadingOut )
		{
			return;
		}
		if ( !this.interactable )
		{
			return;
		}
		// Clicks are forwarded to the base only on row y == 1; on every other row the base sees
		// clicked as false and only gets the hover.
		if ( y != 1 )
		{
			base.ReactToInputMouse( x, y, false, scroll );
		}
		else
		{
			base.ReactToInputMouse( x, y, clicked, scroll );
		}
		for ( int i = 0; i < this.buttons.Count; i++ )
		{
			// Hit test: the same row as the button, x within the 21 columns starting at the
			// button's x, and the button not hidden.
			if ( this.buttons[ i ].y == y && x >= this.buttons[ i ].x && x < this.buttons[ i ].x + 21 && !this.buttons[ i ].hidden )
			{
				// Hovering a new row moves the selection there; row 0 is selected but not
				// activated.
				if ( i != this.index )
				{
					this.buttons[ this.index ].Deactiavate();
					this.index = i;
					if ( i != 0 )
					{
						this.buttons[ this.index ].Activate();
					}
				}
				if ( clicked )
				{
					// Column 17 decrements and column 24 increments. A click anywhere on a bool
					// row meets the first condition, so it always calls Decrement.
					if ( x == 17 || this.buttons[ this.index ].GetType() == typeof( SHGUIBoolButton ) )
					{
						this.buttons[ this.index ].Decrement();
					}
					else if ( x == 24 || this.buttons[ this.index ].GetType() == typeof( SHGUIBoolButton ) )
					{
						this.buttons[ this.index ].Increment();
					}
				}
			}
		}
	}

	/// <summary>
	/// Deactivates the selected row before the base teardown.
	/// </summary>
	public override void Kill()
	{
		this.buttons[ this.index ].Deactiavate();
		base.Kill();
	}
}
