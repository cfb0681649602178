/*
 * Compares CrosshairType values directly and hashes each by its integer value.
 */
using System.Collections.Generic;

public class CrosshairTypeComparer : IEqualityComparer<CrosshairType>
{
    public bool Equals(CrosshairType x, CrosshairType y)
    {
        return x == y;
    }
    public int GetHashCode(CrosshairType obj)
    {
        return (int)obj;
    }
}
