/*
 * Counts a timer down each frame. Outside endless mode it removes itself. Once the timer goes
 * below zero, it shatters the sibling GunPickup and removes itself.
 */
using UnityEngine;

public class ShatterGunPickup : MonoBehaviour {

    public float TimeToShatter = 5.0f;

    void Start() {
    }

    void Update() {
        TimeToShatter -= Time.deltaTime;
        if (!LevelSetup.IsEndless) {
            Destroy(this);
        }
        // Destroy(this) takes effect at the end of the frame, so this check still runs in the
        // frame the component is destroyed for being outside endless mode.
        if (TimeToShatter < 0.0f) {
            GunPickup pickup = gameObject.GetComponent<GunPickup>();
            if (pickup != null) {
                pickup.Shatter();
            }
            Destroy(this);
        }
    }

}
