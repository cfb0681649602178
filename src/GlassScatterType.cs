/// <summary>
/// How BreakGlassAfter pushes glass shards: out from the hit point, or along the hit's plane.
/// </summary>
public enum GlassScatterType
{
    Radial,
    Planar
}
