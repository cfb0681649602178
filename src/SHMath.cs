using UnityEngine;

public static class SHMath
{
    /// <summary>
    /// Angle in radians from one direction to another about the up axis: positive when to lies
    /// to the right of from. For from (-1,0,0) and to (0,0,1) it is +PI/2.
    /// </summary>
    public static float SignedAngle(Vector3 from, Vector3 to)
    {
        return Mathf.Atan2(Vector3.Cross(from, to).y, Vector3.Dot(from, to));
    }
}
