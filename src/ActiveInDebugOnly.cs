/*
 * Shows or hides its game object once at startup, following MainDebug.isDebugActive, then destroys
 * this component so it does no further work.
 */
using UnityEngine;

public class ActiveInDebugOnly : MonoBehaviour {

    void Start () {        
        if (MainDebug.isDebugActive == true) {
            gameObject.SetActive(true);            
            GetComponent<Renderer>().enabled = true;
        }
        else {
            gameObject.SetActive(false);
            GetComponent<Renderer>().enabled = true;
        }
        Destroy(this);
    }
    
    void Update () {	
	}
}
