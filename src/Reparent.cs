/*
 * At start, moves this object under TargetParent while keeping its world pose; without a parent,
 * it is placed at the world origin with no rotation.
 */
using UnityEngine;

public class Reparent : MonoBehaviour
{
    public Transform TargetParent;

    private void Start()
    {
        transform.SetParent(TargetParent);

        if (TargetParent == null)
        {
            transform.position = Vector3.zero;
            transform.rotation = Quaternion.identity;
        }
    }
}
