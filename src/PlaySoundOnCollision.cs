using UnityEngine;

/// <summary>
/// Plays hitSound where this object is whenever it hits something at minimumVelocity or faster.
/// </summary>
public class PlaySoundOnCollision : MonoBehaviour
{
    public float minimumVelocity;

    public GameObject hitSound;

    private void OnCollisionEnter(Collision collision)
    {
        if (hitSound != null && collision.relativeVelocity.magnitude >= minimumVelocity)
        {
            AudioManager.Instance.PlaySound(hitSound, transform.position);
        }
    }
}
