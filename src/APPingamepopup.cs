using UnityEngine;

//a chat window in the middle of the screen over the game; an interactable one closes when the player
//has read it (enter), moveToTop keeps it over views added later, waitBeforeDisplay holds it back

public class APPingamepopup : SHGUIview {

	public bool moveToTop;
	public float waitBeforeDisplay = 0.5f;

	SHGUIguruchatwindow chat;

	public APPingamepopup(string text, SHAlign align, bool interactable = true)
	{
		Init();
		allowCursorDraw = false;
		dontDrawViewsBelow = false;
		chat = new SHGUIguruchatwindow();
		chat.SetWidth(SHGUI.current.resolutionX - 10);
		chat.SetAlign(align);
		chat.SetContent(text);
		AddSubView(chat);
		SetInteractable(interactable);
	}

	public APPingamepopup SetShowInstructions(bool show)
	{
		chat.showInstructions = show;
		return this;
	}

	public APPingamepopup SetInteractable(bool interactable = true)
	{
		this.interactable = interactable;
		if (interactable)
			chat.SetInteractive();
		return this;
	}

	public override void Update()
	{
		waitBeforeDisplay -= Time.unscaledDeltaTime;
		hidden = waitBeforeDisplay > 0f;
		if (hidden)
			return;

		base.Update();

		chat.x = SHGUI.current.resolutionX / 2 - chat.width / 2;
		chat.y = SHGUI.current.resolutionY / 2 - chat.height / 2;
		if (moveToTop && SHGUI.current.views.Remove(this))
			SHGUI.current.views.Add(this);
		if (interactable && chat.finished && !fadingOut)
			Kill();
	}
}
