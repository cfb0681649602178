/// <summary>
/// The fonts of the on-screen words; the values index TextManager.fonts.
/// </summary>
public enum TextOverlayFonts
{
    RobotoBlack,
    RobotoBold,
    RobotoLight,
    RobotoMedium,
    RobotoRegular,
    RobotoThin
}
