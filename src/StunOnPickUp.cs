using UnityEngine;

/// <summary>
/// Marker: a ThrowableItem carrying it stuns every enemy when it is first picked up.
/// </summary>
public class StunOnPickUp : MonoBehaviour
{
}
