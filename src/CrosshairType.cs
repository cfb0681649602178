/// <summary>
/// The crosshair shapes that Crosshair2D switches between; None shows no crosshair.
/// </summary>
public enum CrosshairType
{
    None,
    Gun,
    Hand,
    Katana,
    Takedown
}
