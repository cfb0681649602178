/*
 * When an object tagged Player enters the trigger, deactivates TargetToDeactivate if one is
 * assigned.
 */
using UnityEngine;

public class DeactivateTargetOnPlayerEnter : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player" && this.TargetToDeactivate != null)
        {
            this.TargetToDeactivate.SetActive(false);
        }
    }

    public GameObject TargetToDeactivate;
}
