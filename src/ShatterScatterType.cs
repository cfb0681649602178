/// <summary>
/// How a Shatterable's fragments are pushed: not at all, out from a point, away from a plane, or
/// as a strong blast from a point.
/// </summary>
public enum ShatterScatterType
{
    None,
    Radial,
    Planar,
    Explosion
}
