/// <summary>
/// The player's hand set; HandManager keeps the current one.
/// </summary>
public enum HandType
{
    Standard
}
