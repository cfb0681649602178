using UnityEngine;

//keeps a chat window (or a prompter) placed at its own x,y as the window grows while typing: from
//there to the right (Left), to the left (Right), centred, or centred only across (top at y)

public class SHGUIchatpositioner : SHGUIview {

	public SHGUIguruchatwindow chat;
	SHGUIprompter prompter;
	SHGUIchatposition position;

	public bool KillOnCompleteChat;

	public SHGUIchatpositioner(SHGUIchatposition position)
	{
		Init();
		this.position = position;
	}

	public SHGUIchatpositioner AddChat(SHGUIguruchatwindow chat)
	{
		this.chat = chat;
		AddSubView(chat);
		Place(chat, chat.width, chat.height);
		return this;
	}

	public SHGUIchatpositioner AddPrompter(SHGUIprompter prompter)
	{
		this.prompter = prompter;
		AddSubView(prompter);
		return this;
	}

	public override void Update()
	{
		base.Update();

		if (chat != null) {
			Place(chat, chat.width, chat.height);
			if (KillOnCompleteChat && chat.finished && !fadingOut)
				Kill();
		}
		if (prompter != null)
			Place(prompter, prompter.GetLongestLineLength(), prompter.CountLines());
	}

	void Place(SHGUIview view, int width, int height)
	{
		switch (position) {
		case SHGUIchatposition.Left:
			view.x = 0;
			view.y = 0;
			break;
		case SHGUIchatposition.Right:
			view.x = -width;
			view.y = 0;
			break;
		case SHGUIchatposition.CenterOnlyX:
			view.x = -width / 2;
			view.y = 0;
			break;
		default:
			view.x = -width / 2;
			view.y = -height / 2;
			break;
		}
	}
}
