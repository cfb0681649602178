/// <summary>
/// A held weapon's stage: None until drawn, Drawing while the draw tween runs, then Ready, and
/// Thrown once it has left the hand.
/// </summary>
public enum WeaponState
{
    None,
    Drawing,
    Ready,
    Thrown
}
