/*
 * Stacks chat windows in a column centred on (0, 0) and reports when all of them have finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class SHGUImultichat : SHGUIview {

	public List<SHGUIguruchatwindow> chats;
	public bool finished = false;

	public SHGUImultichat () {
		chats = new List<SHGUIguruchatwindow> ();
	}

	public void AddChat(SHGUIguruchatwindow chat)
	{
		chats.Add (chat);
		AddSubView (chat);
	}

	public void AddChat(string content, bool interactive)
	{
		SHGUIguruchatwindow c = new SHGUIguruchatwindow(null);
		c.SetContent(content);
		// Windows built from text are always 25 wide, and non-interactive ones hide their
		// instructions.
		c.desiredWidth = 25;
		if (interactive) {
			c.SetInteractive();
		}
		if(!interactive) {
			c.showInstructions = false;
		}
		AddChat(c);
	}

	public override void Update ()
	{
		base.Update ();

		// Stays true only if every chat is finished, and is true when there are no chats.
		bool wait = true;

		int yPos = 0;
		for (int i = 0; i < chats.Count; i++) {

			if(!chats[i].finished)
			{
				wait = false;
			}

			chats[i].x = 0-chats[i].width/2;
			chats[i].y = yPos;
			// Each chat takes at least 3 rows, so heights 5 and 2 give y 0 and 5 with a total of
			// 8.
			yPos += Mathf.Clamp(chats[i].height,3,10000);

		}
		for (int i = 0; i < chats.Count; i++) {
			// Moving everything up by half the total centres the column: 0 and 5 become -4 and 1.
			chats[i].y -= yPos/2;
		}

		finished = wait;
	}
}
