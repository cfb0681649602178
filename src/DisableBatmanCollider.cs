/*
 * Disables this object's collider anew every frame, undoing any re-enabling.
 */
using UnityEngine;

public class DisableBatmanCollider : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        base.GetComponent<Collider>().enabled = false;
    }
}
