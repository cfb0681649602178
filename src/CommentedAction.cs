/// <summary>
/// Player deeds that CommentaryManager may answer with a one-liner.
/// </summary>
public enum CommentedAction
{
    headshot,
    tripped,
    playerDied
}
