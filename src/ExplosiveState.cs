/// <summary>
/// An Explosive's stage. None is the resting state until Arm (or armOnInstantiate) starts the
/// countdown.
/// </summary>
public enum ExplosiveState
{
    None,
    Armed,
    Exploding,
    Ended
}
