/// <summary>
/// What a bare-hand or handcuffed ray found in front of the player. None lets the search go on;
/// Null ends it with nothing found.
/// </summary>
public enum ObjectInFrontOfPlayerType
{
    None,
    Null,
    Enemy,
    Breakable,
    Button,
    InteractiveObject,
    Pickup
}
