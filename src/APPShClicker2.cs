/*
 * Runs a clicker mini-app: each press flashes "SUPER" or "HOT" through TextManager, and a
 * non-empty textQueue entry at the current counter replaces the word. Each press adds 0.4 to
 * speed, which drains at 2 per second and is clamped to 0..1. Once speed goes above 0.95 the app
 * launches "APPnextlevel". After a second with no input, a looping subtitle queue shows the
 * controls. The constructor forces TextManager.Active on and Esc restores the value saved in
 * wasTextManagerActive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class APPShClicker2 : SHGUIview
{
	/// <summary>
	/// Starts at -5, so the first five presses fall outside the queue and show the default word;
	/// queue index 0 appears on the sixth press.
	/// </summary>
	private int counter = -5;

	private List<string> textQueue;

	private float noInteractionTimer = 1f;

	private bool unclicked = true;

	private bool clicker = true;

	private bool wasTextManagerActive;

	public float speed;

	private bool displayedInstructions;

	public APPShClicker2()
	{
		this.wasTextManagerActive = TextManager.THIS.Active;
		TextManager.THIS.Active = true;
		this.textQueue = new List<string>();
		this.textQueue.Add( "hope;your're" );
		this.textQueue.Add( "having" );
		this.textQueue.Add( "fun" );
		this.textQueue.Add( "fun" );
		this.textQueue.Add( "fun" );
		this.textQueue.Add( "clicking;through;this" );
		this.textQueue.Add( ":)" );
		this.textQueue.Add( "thanks for your;support!" );
		this.textQueue.Add( "lanridor - 29/07/2015" );
		// A null entry keeps the default word. Fourteen entries come before the loop, which adds
		// 3998 nulls, so the closing messages start at index 4012, the 4018th press.
		this.textQueue.Add( null );
		this.textQueue.Add( null );
		this.textQueue.Add( null );
		this.textQueue.Add( "スーパー" );
		this.textQueue.Add( "熱い" );
		for ( int i = 0; i < 1999; i++ )
		{
			this.textQueue.Add( null );
			this.textQueue.Add( null );
		}
		this.textQueue.Add( "if you;reached;this far" );
		this.textQueue.Add( "you must be;one hell of a clicker" );
		this.textQueue.Add( "drop me a line" );
		this.textQueue.Add( "we'll figure;something out" );
		this.textQueue.Add( "lanridor@studio.example" );
		this.allowCursorDraw = false;
	}

	/// <summary>
	/// While fading out, text and subtitles are cleared every frame and nothing else runs.
	/// </summary>
	public override void Update()
	{
		if ( this.fadingOut )
		{
			TextManager.ClearSubtitleQueue();
			TextManager.SetSubtitle( string.Empty, true, true );
			TextManager.THIS.Clear();
			return;
		}
		// Decay happens before input is read. At ten presses a second each press nets +0.2 (0.4
		// gained, 0.2 drained), so speed goes 0.4, 0.6, 0.8, 1.0 and the fourth press passes 0.95.
		// DisplayNext can push speed above 1 until the next clamp.
		this.speed -= 2f * Time.unscaledDeltaTime;
		this.speed = Mathf.Clamp01( this.speed );
		Debug.Log( this.speed );
		// E selects HOT and controller buttons select SUPER for this press; DisplayNext then flips
		// clicker.
		if ( Input.GetKeyDown( KeyCode.E ) )
		{
			this.clicker = false;
			this.DisplayNext();
		}
		if ( InControl.InputManager.ActiveDevice.RightBumper.WasPressed || InControl.InputManager.ActiveDevice.RightTrigger.WasPressed || InControl.InputManager.ActiveDevice.Action1.WasPressed )
		{
			this.clicker = true;
			this.DisplayNext();
		}
		if ( speed > 0.95f )
		{
			SHGUI.current.LaunchAppByName( "APPnextlevel" );
		}
		this.noInteractionTimer -= Time.unscaledDeltaTime;
		// The instructions are queued once per idle spell. DisplayNext clears
		// displayedInstructions and restarts the one-second timer.
		if ( this.noInteractionTimer < 0f && !this.displayedInstructions )
		{
			TextManager.ClearSubtitleQueue();
			TextManager.THIS.LoopSubtitles = true;
			TextManager.AddSubtitleToQueue( string.Empty );
			TextManager.AddSubtitleToQueue( LocalizationManager.Instance.GetLocalized( "click to SUPER" ) );
			TextManager.AddSubtitleToQueue( LocalizationManager.Instance.GetLocalized( "press 'E' to HOT" ) );
			this.displayedInstructions = true;
		}
	}

	/// <summary>
	/// Returns null for negative counters and for presses past the end of the list, and both fall
	/// back to the default word.
	/// </summary>
	private string GetTextFromQueue( int i )
	{
		if ( i < 0 || i >= this.textQueue.Count )
		{
			return null;
		}
		return this.textQueue[ i ];
	}

	public void DisplayNext()
	{
		this.speed += 0.4f;
		TextManager.THIS.Clear();
		if ( this.clicker )
		{
			this.fullSUPER( this.GetTextFromQueue( this.counter ) );
		}
		else
		{
			this.fullHOT( this.GetTextFromQueue( this.counter ) );
		}
		this.noInteractionTimer = 1f;
		this.displayedInstructions = false;
		TextManager.ClearSubtitleQueue();
		TextManager.SetSubtitle( string.Empty, true, true );
		this.counter++;
		// The flip makes presses with no chosen word alternate between SUPER and HOT.
		this.clicker = !this.clicker;
	}

	/// <summary>
	/// Override text is drawn in the regular font instead of thin; null or empty text keeps "SUPER"
	/// with its thin font.
	/// </summary>
	public void fullSUPER( string overrideText )
	{
		List<OverlayWord> list = new List<OverlayWord>();
		AudioClip soundEffect = AudioManager.AudioClips[ "Sounds/Source/super2" ];
		bool flag = false;
		string text = "SUPER";
		if ( !string.IsNullOrEmpty( overrideText ) )
		{
			text = overrideText;
			flag = true;
		}
		list.Add( new OverlayWord( text ).SetAnimationType( TextOverlayAnimationTypes.NoEffect, 2f ).SetFont( TextOverlayFonts.RobotoThin ).SetAudio( soundEffect ).SetSizeScale( 0.8f ).SetColor( Color.white ).SetBlackFading( false ) );
		if ( flag )
		{
			list[ 0 ].SetFont( TextOverlayFonts.RobotoRegular );
		}
		TextManager.Display( list.ToArray(), null );
	}

	/// <summary>
	/// Same as fullSUPER but with the HOT clip and a bold default font.
	/// </summary>
	public void fullHOT( string overrideText )
	{
		List<OverlayWord> list = new List<OverlayWord>();
		AudioClip soundEffect = AudioManager.AudioClips[ "Sounds/Source/hot2" ];
		bool flag = false;
		string text = "HOT";
		if ( !string.IsNullOrEmpty( overrideText ) )
		{
			text = overrideText;
			flag = true;
		}
		list.Add( new OverlayWord( text ).SetAnimationType( TextOverlayAnimationTypes.NoEffect, 2f ).SetFont( TextOverlayFonts.RobotoBold ).SetAudio( soundEffect ).SetSizeScale( 0.8f ).SetColor( Color.white ).SetBlackFading( false ) );
		if ( flag )
		{
			list[ 0 ].SetFont( TextOverlayFonts.RobotoRegular );
		}
		TextManager.Display( list.ToArray(), null );
	}

	public override void ReactToInputKeyboard( SHGUIinput key )
	{
		// Enter counts only when the active device is keyboard/mouse. For any other key, E marks
		// HOT; otherwise the alternation from the last press decides the word.
		if ( key == SHGUIinput.enter )
		{
			if ( InControl.InputManager.ActiveDevice.Name == "Keyboard/Mouse" )
			{
				this.clicker = true;
				this.DisplayNext();
			}
		}
		else if ( key == SHGUIinput.any )
		{
			if ( Input.GetKeyDown( KeyCode.E ) && InControl.InputManager.ActiveDevice.Name == "Keyboard/Mouse" )
			{
				this.clicker = false;
			}
			this.DisplayNext();
		}
		else if ( key == SHGUIinput.esc )
		{
			// The TextManager Active flag is restored after the kill, so the overlay goes back to
			// its state from before the app opened.
			this.Kill();
			TextManager.THIS.Active = this.wasTextManagerActive;
		}
		if ( this.fadingOut )
		{
			return;
		}
	}

	public override void ReactToInputMouse( int x, int y, bool clicked, SHGUIinput scroll )
	{
		if ( this.fadingOut )
		{
			return;
		}
	}
}
