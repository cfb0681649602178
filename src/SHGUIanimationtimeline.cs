/*
 * Runs an ordered list of animation phases, one at a time. Each frame, UpdatePhaseTimeline updates
 * the current phase; when that phase finishes it is ended and the index moves on. Past the last
 * phase, finished is set and, if KillOnFinish is on, the view kills itself. Raising SkipToPhase
 * makes the next update start, skip and end every phase below it in a single frame. Redraw
 * forwards to the current phase only after fade-in. Phases are built with NewPhase,
 * AddMultiChatPhase and DisplayFigletText.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SHGUIanimationtimeline : SHGUIview
{
	protected List<SHGUIanimationphase> phases;

	public int phase;

	protected float time;

	protected float progress;

	protected SHGUIview popup;

	private int skipToPhase;

	protected SHGUItext subtitle;

	public bool finished;

	public bool allowSkipping;

	public bool KillOnFinish;

	private static Action bgr;

	protected float speedMulti = 1f;

	public bool allowQuitting = true;

	protected string scramble = "█▓▒░▒▓";

	public SHGUIanimationtimeline()
	{
		this.phase = 0;
		this.progress = 0f;
		this.allowCursorDraw = false;
	}

	public int SkipToPhase
	{
		get
		{
			return this.skipToPhase;
		}
		set
		{
			this.skipToPhase = value;
		}
	}

	/// <summary>
	/// Returns 0 when no name matches, so an unknown name maps to the first phase; GetPhaseByName
	/// returns null instead.
	/// </summary>
	public int GetPhaseIndexByName( string phaseName )
	{
		for ( int i = 0; i < this.phases.Count; i++ )
		{
			if ( this.phases[ i ].name == phaseName )
			{
				return i;
			}
		}
		return 0;
	}

	public SHGUIanimationphase GetPhaseByName( string phaseName )
	{
		for ( int i = 0; i < this.phases.Count; i++ )
		{
			if ( this.phases[ i ].name == phaseName )
			{
				return this.phases[ i ];
			}
		}
		return null;
	}

	public override void Update()
	{
		if ( this.UpdateOnlyWhenVisible && this.hidden )
		{
			return;
		}
		base.Update();
		this.UpdatePhaseTimeline();
	}

	/// <summary>
	/// Every phase is reset, which restores its delay, so revisited phases start again from
	/// scratch.
	/// </summary>
	protected void JumpToPreviousPhase( int goalPhase )
	{
		this.phase = goalPhase;
		for ( int i = 0; i < this.phases.Count; i++ )
		{
			this.phases[ i ].Reset();
		}
	}

	/// <summary>
	/// Reports full progress while phases are being skipped.
	/// </summary>
	public float GetProgress()
	{
		if ( this.phase < this.SkipToPhase )
		{
			return 1f;
		}
		if ( this.phases != null && this.phases.Count > 0 )
		{
			return this.phases[ this.phase ].GetProgress();
		}
		return 0f;
	}

	protected virtual void UpdatePhaseTimeline()
	{
		if ( this.phases == null )
		{
			return;
		}
		if ( this.phase >= this.phases.Count )
		{
			this.finished = true;
			if ( this.KillOnFinish )
			{
				this.Kill();
			}
			return;
		}
		SHGUIanimationphase sHGUIanimationphase = this.phases[ this.phase ];
		bool skipped = false;
		// Skipped phases still get Start and End, so their setup and teardown side effects happen.
		// The method then returns without updating, and the phase at the new index starts on the
		// next frame.
		while ( this.phase < this.SkipToPhase )
		{
			sHGUIanimationphase = this.phases[ this.phase ];
			sHGUIanimationphase.Start();
			sHGUIanimationphase.Skip();
			sHGUIanimationphase.End();
			this.phase++;
			skipped = true;
		}
		if ( skipped )
		{
			return;
		}
		sHGUIanimationphase.Update();
		if ( sHGUIanimationphase.finished )
		{
			sHGUIanimationphase.End();
			this.phase++;
		}
	}

	protected virtual void RedrawPhaseTimeline()
	{
		if ( this.phases != null && this.phase < this.phases.Count )
		{
			SHGUIanimationphase sHGUIanimationphase = this.phases[ this.phase ];
			sHGUIanimationphase.Redraw();
		}
	}

	protected void SetSubtitle( string content, char color )
	{
		if ( this.subtitle != null )
		{
			this.subtitle.Kill();
		}
		int lineLength = 0;
		int longestLine = 0;
		for ( int i = 0; i < content.Length; i++ )
		{
			if ( lineLength > longestLine )
			{
				longestLine = lineLength;
			}
			if ( content[ i ] == '\n' )
			{
				lineLength = 0;
			}
			else
			{
				lineLength++;
			}
		}
		// x centres the text on column 32 using the widest line measured in the loop above; the
		// previous subtitle is killed first.
		this.subtitle = ( this.AddSubView( new SHGUItext( content, 32 - longestLine / 2, 18, color, false ) ) as SHGUItext );
	}

	public override void Redraw( int offx, int offy )
	{
		base.Redraw( offx, offy );
		if ( this.fade < 0.99f )
		{
			return;
		}
		this.RedrawPhaseTimeline();
	}

	/// <summary>
	/// One flag controls both skipping with Enter and quitting with Esc.
	/// </summary>
	public SHGUIanimationtimeline SetAllowSkip( bool v )
	{
		this.allowSkipping = v;
		this.allowQuitting = v;
		return this;
	}

	public override void ReactToInputKeyboard( SHGUIinput key )
	{
		if ( key == SHGUIinput.enter && this.allowSkipping )
		{
			// Enter skips only the current phase.
			this.SkipToPhase = this.phase + 1;
		}
		if ( key == SHGUIinput.esc && this.allowQuitting )
		{
			SHGUI.current.PopView();
		}
		base.ReactToInputKeyboard( key );
	}

	public override void ReactToInputMouse( int x, int y, bool clicked, SHGUIinput scroll )
	{
		if ( this.fadingOut )
		{
			return;
		}
		base.ReactToInputMouse( x, y, clicked, scroll );
	}

	protected void ShowPopup( string phrase )
	{
		// No popup is shown while phases are being skipped, and a new popup replaces the old one.
		if ( this.phase < this.SkipToPhase )
		{
			return;
		}
		if ( this.popup != null )
		{
			this.popup.Kill();
		}
		this.popup = new SHGUIview();
		// Centred on column 32, so a 10-character phrase starts at x = 27; the frame and
		// background extend one cell around the text.
		this.popup.x = 32 - phrase.Length / 2;
		this.popup.y = 11;
		this.AddSubView( this.popup );
		this.popup.AddSubView( new SHGUIrect( -1, -1, phrase.Length, 1, '0', ' ', 2 ) );
		this.popup.AddSubView( new SHGUIframe( -1, -1, phrase.Length, 1, 'r', null ) );
		this.popup.AddSubView( new SHGUItext( phrase, 0, 0, 'r', false ) );
	}

	public override void Kill()
	{
		// Setting finished before the kill lets code polling this timeline see it as done.
		this.finished = true;
		base.Kill();
	}

	public override void KillWithoutChildren()
	{
		this.finished = true;
		base.KillWithoutChildren();
	}

	public SHGUIanimationphase NewPhase()
	{
		if ( this.phases == null )
		{
			this.phases = new List<SHGUIanimationphase>();
		}
		// A new phase has duration -1, so unless EndAfter, SetDuration or EndCondition is set it
		// finishes on its first update.
		SHGUIanimationphase sHGUIanimationphase = new SHGUIanimationphase( string.Empty ).SetDuration( -1f );
		this.phases.Add( sHGUIanimationphase );
		return sHGUIanimationphase;
	}

	/// <summary>
	/// The chat view is added when the phase starts, the phase ends when the chat reports finished,
	/// and the chat is killed at End. An entry in overridesForDefaults replaces defaultInteractive
	/// for the chat line at the same index.
	/// </summary>
	public SHGUIanimationphase AddMultiChatPhase( string[] chatContent, bool defaultInteractive, bool[] overridesForDefaults = null )
	{
		SHGUImultichat multi = new SHGUImultichat();
		return this.NewPhase().OnStart( delegate
		{
			multi.x = 32;
			multi.y = 11;
			this.AddSubView( multi );
			for ( int i = 0; i < chatContent.Length; i++ )
			{
				bool instantDisplay = defaultInteractive;
				if ( overridesForDefaults != null && i < overridesForDefaults.Length )
				{
					instantDisplay = overridesForDefaults[ i ];
				}
				multi.AddChat( chatContent[ i ], instantDisplay );
			}
		} ).OnUpdate( delegate
		{
		} ).EndCondition( () => multi.finished ).OnEnd( delegate
		{
			multi.Kill();
		} );
	}

	/// <summary>
	/// Splits the text on '|' and makes one phase per piece, each lasting singleWordTime +
	/// delayBetweenWords. With the defaults, "GO|NOW" gives two phases of 0.7 s. textX is copied in
	/// each iteration so every closure shows its own piece.
	/// </summary>
	public List<SHGUIanimationphase> DisplayFigletText( string text, float singleWordTime = 0.4f, float delayBetweenWords = 0.3f, bool withOutline = false, FigletFontType font = FigletFontType.Banner3 )
	{
		string[] array = text.Split( new char[]
		{
			'|'
		} );
		List<SHGUIanimationphase> list = new List<SHGUIanimationphase>();
		for ( int i = 0; i < array.Length; i++ )
		{
			string textX = array[ i ];
			SHGUIanimationphase item = this.NewPhase().OnStart( delegate
			{
				SHGUI.current.DisplayFiglet( textX, singleWordTime, font, withOutline, this );
			} ).EndAfter( singleWordTime + delayBetweenWords );
			list.Add( item );
		}
		return list;
	}
}
