/*
 * On any collision, a rocket first runs the shared bullet handling and then, if a prefab is set,
 * spawns it at its own pose.
 */
using UnityEngine;

[AddComponentMenu("SUPERHOT/Gun/Rocket")]
public class Rocket : Bullet {
    public GameObject explosionPrefab;

    void OnCollisionEnter(Collision col) {
        HandleCollision(col);

        Debug.Log("EXPLODING");
        if (explosionPrefab != null) {
            Instantiate(explosionPrefab, transform.position, transform.rotation);
        }
    }
}
