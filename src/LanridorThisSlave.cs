/*
 * Derives an id from the object's name hash and marks it inited.
 */
using SHReplays;
using UnityEngine;

public class LanridorThisSlave : MonoBehaviour
{
    public int id;
    public bool inited;

    public int GenerateId()
    {
        inited = true;
        id = transform.name.GetHashCode();
        return id;
    }
}
