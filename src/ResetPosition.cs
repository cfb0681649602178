/*
 * Keeps this object at its parent's origin after each frame's updates, except while the parent
 * body is being killed.
 */
using UnityEngine;

public class ResetPosition : MonoBehaviour {
    private BriraroAiBody parentsBody;
    void Start() {
        parentsBody = transform.parent.GetComponent<BriraroAiBody>();
    }

	void LateUpdate () {
        if(!parentsBody.beingKilled)
		    transform.localPosition = Vector3.zero;
	}
}
