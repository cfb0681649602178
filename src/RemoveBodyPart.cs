/*
 * Shatters this object's BodyPartMeshCutter on every frame the Z key is held.
 */
using UnityEngine;
internal class RemoveBodyPart : MonoBehaviour {
        void Update () {
            if (Input.GetKey(KeyCode.Z)) {
                GetComponent<BodyPartMeshCutter>().RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, spawnParticles: true);
            }
        }
}
