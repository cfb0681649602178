using System.Text;

//builds a text for the prompter in its markup (see SHGUIprompter): dialogue lines, typed commands
//and waits; ToString gives the finished text

public class ConsoleString {

	StringBuilder text = new StringBuilder();

	public ConsoleString Add(string s)
	{
		text.Append(s);
		return this;
	}

	public ConsoleString AddLine(string line)
	{
		text.Append(line);
		if (!line.EndsWith("\n"))
			text.Append('\n');
		return this;
	}

	public ConsoleString NewLine()
	{
		text.Append('\n');
		return this;
	}

	public ConsoleString AddDialogueLineMine(string name, string line)
	{
		return AddLine("^Cw" + name + ": " + line);
	}

	public ConsoleString AddDialogueLineOther(string name, string line)
	{
		return AddLine("^Cz" + name + ": ^Cw" + line);
	}

	public ConsoleString AddCommandInputLine(string command)
	{
		return AddLine("^Cw> " + command);
	}

	//a wait of n tenths of a second
	public ConsoleString Wait(int n)
	{
		return Add("^w" + Digit(n));
	}

	//a wait of n half seconds
	public ConsoleString WaitLong(int n)
	{
		return Add("^W" + Digit(n));
	}

	//slower typing from here on
	public ConsoleString DelayLongPersistant(int n)
	{
		return Add("^M" + Digit(n));
	}

	static char Digit(int n)
	{
		return (char)('0' + System.Math.Max(0, System.Math.Min(9, n)));
	}

	public override string ToString()
	{
		return text.ToString();
	}
}
