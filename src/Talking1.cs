/// <summary>
/// Talking scene that, on Start, calls Init, then builds one ConsoleString of six dialogue lines
/// that alternate between the other speaker and the player's own speaker, starting with the other
/// speaker. It hands the whole string to the current Prompter with true as the second argument.
/// </summary>
public class Talking1 : TalkingSceneBase
{
    private void Start()
    {
        Init();
        ConsoleString consoleString = new ConsoleString();
        consoleString.AddDialogueLineOther("BLNK", "What did you see? Everybody gets something different.");
        consoleString.AddDialogueLineMine("CLIFF", "There was this car crash and shooting, then I was a jail guard and all the cells started opening, prisoners running at me. I shot them.");
        consoleString.AddDialogueLineOther("BLNK", "Man, I know this jail. I was the one who opened the cells!");
        consoleString.AddDialogueLineMine("CLIFF", "So it's like co-op?");
        consoleString.AddDialogueLineOther("BLNK", "I'm not sure. I just got this thing from a friend. I'm going back in, bye.");
        consoleString.AddDialogueLineMine("CLIFF", "Me too, see ya.");
        Prompter.CURRENT.DisplayText(consoleString, true);
    }
}
