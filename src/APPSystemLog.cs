/*
 * Shows the entries of LevelSetup.eventLog in a scrolling console and then clears the log, so each
 * entry is shown once. Entries are queued with a 0.01 delay, followed by a blank line and a "wait"
 * line with a 10 delay. When the console has no pending messages, Update places one loading
 * indicator under the last line, clamped to the 22-row height. The instruction child is removed
 * and the fade is forced to 1 every frame. Keyboard input is ignored and mouse input only records
 * the cursor.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class APPSystemLog : SHGUIappbase
{
	private int width = 78;

	private int height = 22;

	private APPscrollconsole text;

	private SHGUIprogressbar progressBar;

	private SHGUILoadingIndicator indicator;

	private int lastCursorX;

	private int lastCursorY;

	private float progressBarFade = 1f;

	public APPSystemLog() : base( "system-log", true )
	{
		this.text = new APPscrollconsole();
		this.text.x = 1;
		this.text.y = 1;
		foreach ( string message in LevelSetup.eventLog )
		{
			this.text.AddMessageToQueue( new SHGUItext( message, 0, 0, 'w', false ), 1, 0.01f, false, 0f );
		}
		base.AddSubView( this.text );
		this.text.AddMessageToQueue( new SHGUItext( " ", 0, 0, 'w', false ), 1, 0.1f, false, 0f );
		this.text.AddMessageToQueue( new SHGUItext( "wait", 0, 0, 'w', false ), 1, 10f, false, 0f );
		this.text.maxlines = 22;
		this.APPINSTRUCTION.Kill();
		base.children.Remove( this.APPINSTRUCTION );
		this.ForceFadeRecursive( 1f );
		// Cleared after copying, so a later instance shows only events logged after this one
		// opened.
		LevelSetup.eventLog.Clear();
	}

	public override void OnEnter()
	{
	}

	public override void Kill()
	{
		if ( this.fadingOut )
		{
			return;
		}
		base.Kill();
	}

	public override void ReactToInputKeyboard( SHGUIinput key )
	{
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
		this.lastCursorX = x;
		this.lastCursorY = y;
	}

	public override void Update()
	{
		this.MoveFrameToTop();
		base.Update();
		this.ForceFadeRecursive( 1f );
		// The null check makes the indicator a one-time addition; its row is the console line
		// count, capped at height.
		if ( this.text.GetPendingMessagesCount() == 0 && this.indicator == null )
		{
			int num = this.text.lines;
			num = Mathf.Clamp( num, 0, this.height );
			this.indicator = new SHGUILoadingIndicator( 6, num, 0.05f, 'w' );
			base.AddSubView( this.indicator );
		}
	}

	public override void Redraw( int offx, int offy )
	{
		base.Redraw( offx, offy );
		StringBuilder sb = new StringBuilder();
		if ( this.fade < 0.99f )
		{
			return;
		}
	}
}
