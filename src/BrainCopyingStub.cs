/*
 * Queues an intermission of an exploit-suggestion menu, a message, a two-line chat that then
 * quits, a second suggestion menu, and a scroll console, followed by the next-level app.
 */
using UnityEngine;
public class BrainCopyingStub : ConsoleScriptBase
{
		void Start ()
		{
				SHGUIcommanderview menu = AddMenuWithExploitSuggestion ("We have to get back and stop them! Use \"H4CK.exe\" to log in again.", 0.7f, false, null, null, 1f);
				menu.AddSubView (new SHGUIqueuepop (0f));

				var message = new APPmessage ().SetQueueSkips (2);
				SHGUI.current.AddViewToQueue (message);

				var chat = new APPscrollconsole ();
		chat.ShowChatFrames();
				SHGUI.current.AddViewToQueue (chat);
				chat.AddOtherMessage ("", "PLAYER NOW ENTERS XCOPY.EXE TO COPY HIS BRAIN. FIRST PART OF ASCII ANIM PLAYS.");
				chat.AddOtherMessage ("on", "^W7");
				chat.AddOtherQuit ();

				AddMenuWithExploitSuggestion ("\"H4CK.exe\" is your new crack. Try it out.", 4f, false, null, null, 1f);

				var storyOndd = new APPscrollconsole ();
				SHGUI.current.AddViewToQueue (storyOndd);
				
				// The console is queued empty; AddHackingEnding fills it afterwards, which works
				// because the queue shows it only later.
				AddHackingEnding (storyOndd, false);
				SHGUI.current.AddViewToQueue (new APPnextlevel(string.Empty));
		}

		void Update ()
		{
		}
}
