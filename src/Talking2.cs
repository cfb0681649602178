/// <summary>
/// Talking scene that, on Start, calls Init, then builds a ConsoleString of eight dialogue lines
/// alternating between the other speaker and the player's own speaker, starting with the other
/// speaker. Some of the other speaker's lines carry caret-prefixed codes such as ^W3 and ^W5 inside
/// the text. The finished string goes to the current Prompter with true as the second argument.
/// </summary>
public class Talking2 : TalkingSceneBase
{
    private void Start()
    {
        Init();
        ConsoleString consoleString = new ConsoleString();
        consoleString.AddDialogueLineOther("BLNK", "SUPER.");
        consoleString.AddDialogueLineMine("CLIFF", "HOT.");
        consoleString.AddDialogueLineOther("BLNK", "SUPER. That was awesome.");
        consoleString.AddDialogueLineMine("CLIFF", "HOT. Tell me more!");
        consoleString.AddDialogueLineOther("BLNK", "I was in this rich apartment executing a CEO of some corporation.^W3 You know, a BOSS FIGHT^W3, get it? ^W3Then the voice told me to walk through the window.^W5 I just smashed on a pavement.");
        consoleString.AddDialogueLineMine("CLIFF", "Lol, you died, right?");
        consoleString.AddDialogueLineOther("BLNK", "Just wait for it. You'll see. ^W3If this will show up for you.");
        consoleString.AddDialogueLineMine("CLIFF", "Hope so. Let's try.");
        Prompter.CURRENT.DisplayText(consoleString, true);
    }
}
