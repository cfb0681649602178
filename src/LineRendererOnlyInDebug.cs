/*
 * Enables the LineRenderer only when debug is active, otherwise destroys it, then destroys this
 * component.
 */
using UnityEngine;

public class LineRendererOnlyInDebug : MonoBehaviour {
	void Start () {
        LineRenderer lr = gameObject.GetComponent<LineRenderer>();
	    if (MainDebug.isDebugActive == true && lr != null) {
            lr.enabled = true;
        }
        else {
            Destroy(lr);
        }
        Destroy(this);
    }
}
