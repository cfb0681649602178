/// <summary>
/// A Shatterable's stage: cutting its fragments, ready to shatter, flying apart, then done.
/// </summary>
public enum CachedExplosionState
{
    Preparing,
    Ready,
    Exploding,
    Finished
}
