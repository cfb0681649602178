/*
 * Plays a scripted fake remote-terminal session in a full-screen SHGUI app, then hands control
 * back to the game. The constructor queues every banner line, typed prompt and status message into
 * one scroll console added as a child view. Keyboard input is forwarded to the children so the
 * console's interactive prompts can be typed. Update watches the console's pending count: at two
 * it creates a loading indicator once, and at zero it calls Exit, which marks the intro finished
 * on the flow-control object and fades the app out. Pressing escape takes the same Exit path
 * early.
 */
using System.Text;
using UnityEngine;


public class APPClientChurch : SHGUIappbase
{
	APPscrollconsole text;
	SHGUIprogressbar progressBar;
	SHGUILoadingIndicator indicator;
	int lastCursorX=0,lastCursorY=0;

	int width=78, height=22;

	float progressBarFade = 1f;

	public APPClientChurch():base("remote-access",true)
	{
		text = new APPscrollconsole();
		text.x = 1; text.y = 1;
		// 20/10 is integer division and passes 2, the same value used for every queued message.
		text.AddMessageToQueue(new SHGUItext(" ",0,0,'w'), 20/10, 1.6f);
		text.AddMessageToQueue(new SHGUItext("╔═╗╦ ╦╔═╗╔═╗╦═╗╦ ╦╔═╗╔╦╗",26,0,'w'), 20/10, 1.5f);
		text.AddMessageToQueue(new SHGUItext("╚═╗║ ║╠═╝╠═ ╠╦╝╠═╣║ ║ ║ ",26,0,'w'), 20/10, 1.5f);
		text.AddMessageToQueue(new SHGUItext("╚═╝╚═╝╩  ╚═╝╩╚═╩ ╩╚═╝ ╩ ",26,0,'w'), 20/10, 1.1f);
		text.AddMessageToQueue(new SHGUItext(" ",0,0,'w'), 20/10, 0.1f);
		text.AddMessageToQueue(new SHGUItext("last login: mon jan 08 1990 23:41:05 CET",0,0,'w'), 20/10, 0.5f);
		text.AddMessageToQueue(new SHGUItext(" ",0,0,'w'), 20/10, 0.1f);
		text.AddInteractivePrompterToQueue("ls -fla | grep '^\\s*x\\s*'",">:");
		text.AddPrompterToQueue("-rw-r--r-x   1 root root   15276 Oct  5  2004 client.sh", 0.5f);
		text.AddPrompterToQueue("-rw-r--r-x   1 root root    2562 Oct  5  2004 traitor.sh", 0.5f);
		text.AddPrompterToQueue("drwxr-xr-x   4 root root    4096 Feb  2  2007 junkie.sh", 0.5f);
		text.AddPrompterToQueue("-rw-r--r-x   1 root root      48 Feb  8  2008 dog.sh", 0.5f);
		text.AddMessageToQueue(new SHGUItext(" ",0,0,'w'), 20/10, 0.1f);
		text.AddInteractivePrompterToQueue("sh-connect --client.sh --force ", ">:");
		text.AddMessageToQueue(new SHGUItext("establishing connection",0,0,'w'), 20/10, 1.1f);
		text.AddMessageToQueue(new SHGUItext("establishing connection.",0,0,'w'), 20/10, 0.9f,true,0.9f);
		text.AddMessageToQueue(new SHGUItext("establishing connection..",0,0,'w'), 20/10, 0.9f,true,0.9f);
		text.AddMessageToQueue(new SHGUItext("establishing connection...",0,0,'w'), 20/10, 0.9f,true,0.9f);
		text.AddMessageToQueue(new SHGUItext("establishing connection....",0,0,'w'), 20/10, 1.1f,true,0.9f);
		text.AddMessageToQueue(new SHGUItext("connection established",0,0,'w'), 20/10, 2.1f,true);
		text.AddMessageToQueue(new SHGUItext(" ",0,0,'w'), 20/10, 0.1f);
		text.AddMessageToQueue(new SHGUItext("performing power-on self test",0,0,'w'), 20/10, 2f);
		text.AddMessageToQueue(new SHGUItext("testing communication:",0,0,'w'), 20/10, 2f);
		text.AddMessageToQueue(new SHGUItext("testing communication: 111",0,0,'w'), 20/10, 0.9f,true,0.75f);
		text.AddMessageToQueue(new SHGUItext("testing communication: 112",0,0,'w'), 20/10, 0.9f,true,0.75f);
		text.AddMessageToQueue(new SHGUItext("testing communication: 113",0,0,'w'), 20/10, 0.9f,true,0.75f);
		text.AddMessageToQueue(new SHGUItext(" ",0,0,'w'), 20/10, 0.1f);
		AddSubView(text);
		text.maxlines = 22;
		
		// The base class's instruction view is killed and detached, so it leaves the children list
		// and the keyboard loop below no longer forwards keys to it.
		APPINSTRUCTION.Kill();
		children.Remove(APPINSTRUCTION);
	}

	public override void OnEnter ()
	{
	}
	
	public override void Kill ()
	{
		// Update calls Exit on every frame once the queue is empty, and Exit calls Kill each time.
		// This guard makes every call after the first do nothing while the fade-out runs.
		if (fadingOut) return;
		base.Kill ();
	}
	
	public override void ReactToInputKeyboard (SHGUIinput key)
	{
		if (fadingOut) return;
		
		// Children get the key first, so escape still reaches the console before the app exits.
		for(int i=0;i<children.Count;i++){
			children[i].ReactToInputKeyboard(key);
		}
		if(key == SHGUIinput.esc) Exit ();
	}
	
	public override void ReactToInputMouse (int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (fadingOut) return;
		lastCursorX = x;
		lastCursorY = y;
	}
	
	public override void Update ()
	{
		MoveFrameToTop();
		base.Update ();
		// The indicator null check makes this run once. The row is the console's current line
		// count clamped to 0..height, so 30 written lines put it on row 22.
		if (text.GetPendingMessagesCount() == 2 && indicator==null){
			int l=text.lines;
			l = Mathf.Clamp(l,0,height);
			indicator=new SHGUILoadingIndicator(6,l,0.05f,'w');
		}
		if (text.GetPendingMessagesCount() == 0) Exit();
	}

	


	/// <summary>
	/// Sets TerminalIntroFinished on the scene's ClientChurchFlowControl, starts the fade-out
	/// through Kill, sets the fade-out speed override to 2 and turns TextManager back on.
	/// </summary>
	void Exit(){
		ClientChurchFlowControl fc = Object.FindObjectOfType<ClientChurchFlowControl>() as ClientChurchFlowControl;
		fc.TerminalIntroFinished = true;
		Kill ();
		overrideFadeOutSpeed = 2f;
        TextManager.THIS.Active = true;
	}
	
	
	public override void Redraw (int offx, int offy)
	{
		base.Redraw (offx, offy);
		StringBuilder sb = new StringBuilder();
		
		if (fade<0.99f) return;
	}
}
