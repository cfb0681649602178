/// <summary>
/// Talking scene that, on Start, calls Init, then builds one ConsoleString of eleven dialogue lines
/// alternating between the player's own speaker and the other speaker, beginning and ending with
/// the player's own speaker. The finished string is passed to the current Prompter's DisplayText
/// with true as the second argument, the same call the other talking scenes make.
/// </summary>
public class Talking_Oldboy : TalkingSceneBase
{
    private void Start()
    {
        Init();
        ConsoleString consoleString = new ConsoleString();
        consoleString.AddDialogueLineMine("CLIFF", "Hey, you still there?");
        consoleString.AddDialogueLineOther("BLNK", "Yeah. Sup?");
        consoleString.AddDialogueLineMine("CLIFF", "My game was... weird.");
        consoleString.AddDialogueLineOther("BLNK", "How so?");
        consoleString.AddDialogueLineMine("CLIFF", "I was this guy breaking out of prison. You know - total badass. Cutting through guys with katana and stuff.");
        consoleString.AddDialogueLineOther("BLNK", "Sounds awesome.");
        consoleString.AddDialogueLineMine("CLIFF", "Yeah, but in the end it was like... I don't know. It felt personal.");
        consoleString.AddDialogueLineOther("BLNK", "You're really into it, eh?.");
        consoleString.AddDialogueLineMine("CLIFF", "It's not like that.");
        consoleString.AddDialogueLineOther("BLNK", "??");
        consoleString.AddDialogueLineMine("CLIFF", "Whatever, nevermind. Going back in.");
        Prompter.CURRENT.DisplayText(consoleString, true);
    }
}
