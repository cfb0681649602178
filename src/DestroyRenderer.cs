/*
 * Removes this object's Renderer when it starts.
 */
using UnityEngine;

public class DestroyRenderer : MonoBehaviour
{
    private void Start()
    {
        Destroy(GetComponent<Renderer>());
    }
}
