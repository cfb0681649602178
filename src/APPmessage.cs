//the pop-up that announces a message: APPErrorMessage with the incoming-message text

public class APPmessage : APPErrorMessage {

	public APPmessage()
		: base("ConsoleScriptBase.01.INCOMING_MESSAGE".T())
	{
	}

	public APPmessage(string message)
		: base(message)
	{
	}

	public new APPmessage SetQueueSkips(int skips)
	{
		base.SetQueueSkips(skips);
		return this;
	}
}
