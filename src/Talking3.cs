/// <summary>
/// Talking scene that, on Start, calls Init and sets isSkippable to false, then builds a
/// ConsoleString. It first adds a bare caret-code string, then nine dialogue lines starting with
/// the player's own speaker. Two of the other speaker's lines hold only a caret code followed by
/// spaces. The result goes to the current Prompter with true as the second argument.
/// </summary>
public class Talking3 : TalkingSceneBase
{
    private void Start()
    {
        Init();
        isSkippable = false;
        ConsoleString consoleString = new ConsoleString();
        consoleString.Add("^W8^W8");
        consoleString.AddDialogueLineMine("CLIFF", "Somethin strange happened, man. I killed them all, but the ending didn't work for me.");
        consoleString.AddDialogueLineOther("BLNK", "Like a bug?");
        consoleString.AddDialogueLineMine("CLIFF", "Not even sure. Where did you get this thing?");
        consoleString.AddDialogueLineOther("BLNK", "I told you. From a friend.");
        consoleString.AddDialogueLineMine("CLIFF", "What friend?");
        consoleString.AddDialogueLineOther("BLNK", "^W8       ");
        consoleString.AddDialogueLineMine("CLIFF", "You still there?");
        consoleString.AddDialogueLineOther("BLNK", "^W8      ");
        consoleString.AddDialogueLineMine("CLIFF", "Nevermind, I'm going back in.");
        Prompter.CURRENT.DisplayText(consoleString, true);
    }
}
