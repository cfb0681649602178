/// <summary>
/// Where the player stands in a level: playing (None), dying, dead, fading out, or won.
/// </summary>
public enum PlayerState
{
    None,
    Dying,
    Dead,
    FadeOut,
    LevelWin
}
