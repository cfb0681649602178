/*
 * Remembers any GunPickup object that enters this trigger; once that object is destroyed, it
 * enables the listed enemies and destroys this trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class PistolGrabTrigger : MonoBehaviour {
    public List<GameObject> enemiesToActivate;
    public GameObject gunPickupToMonitor;
    bool attached;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Destroyed Unity objects compare equal to null, so this fires once the remembered pickup
		// is gone. The attached flag stops it firing before any pickup has entered.
		if(attached && gunPickupToMonitor == null)
        {
            foreach(GameObject go in enemiesToActivate)
            {
                go.SetActive(true);
            }

            Destroy(gameObject);
        }
	}

    private void OnTriggerEnter(Collider col)
    {
        var attachedpistol = col.gameObject.GetComponent<GunPickup>();
        if (attachedpistol != null)
        {
            gunPickupToMonitor = col.gameObject;
            attached = true;
        }
    }
}
