/// <summary>
/// How an on-screen word appears.
/// </summary>
public enum TextOverlayAnimationTypes
{
    NoEffect
}
