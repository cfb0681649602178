/// <summary>
/// Shows a centred, interactive chat window labelled as a new message. Update re-centres it every
/// frame and closes the app once the chat reports finished. SetRed clears the label and tints the
/// frame red.
/// </summary>
public class APPnewmessage : SHGUIview
{
	private SHGUIguruchatwindow chat;
	public APPnewmessage(string message)
	{
		Init();
        chat = new SHGUIguruchatwindow();
        chat.SetAlign(SHAlign.Center);
        chat.SetInteractive();
        chat.SetWidth(35);
        chat.SetContent(message);
        string T = LocalizationAccessHelperExtensions.T("APPnewmessage.newMessage.01.NEW_MESSAGE");
        chat.SetLabel(T);
        allowCursorDraw = false;
        AddSubView(chat);
    }

	public void SetRed()
	{
		chat.SetLabel(string.Empty);
		chat.frameElement.SetColorRecursive('r');
	}
	public override void Update()
	{
        base.Update();
        // With a resolution of 80 and a width of 35, x is 40 - 17 = 23.
        chat.x = SHGUI.current.resolutionX / 2 - chat.width / 2;
		chat.y = SHGUI.current.resolutionY / 2 - 3;
		if (chat.finished)
		{
			Kill();
		}
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		base.ReactToInputKeyboard(key);
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		base.ReactToInputMouse(x, y, clicked, scroll);
	}
}
