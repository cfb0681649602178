/// <summary>
/// Gameplay moments that BralarixRecorder marks in the replay; it slows the replay down for some
/// of them.
/// </summary>
public enum LanridorSlowdownEvent
{
    Pickup,
    Throw,
    MeleeKill,
    BulletKill,
    Stun
}
