using System;

/// <summary>
/// Catmull-Rom spline through Knots; each Knot keeps the sub-knots sampled between it and the next.
/// </summary>
public class CatmullRomSpline
{
	[Serializable]
	public struct SubKnot
	{
	}
}
