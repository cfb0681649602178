/*
 * On each enable, the object moves over time from the local position it had on its first enable to
 * that position plus deltaPosition. The move uses an ObjectMover that is added only once.
 */
using UnityEngine;

public class WallImpactParticlesScript: MonoBehaviour {

    private Vector3 originalPosition;
    public Vector3 deltaPosition;
    public float time;

    private ObjectMover om;

	// Use this for initialization
	void Start () {
	    
	}

    void OnEnable()
    {
        if(om == null)
        {
            originalPosition = gameObject.transform.localPosition;
            om = gameObject.AddComponent<ObjectMover>();
        }

        om.MoveTo(originalPosition, originalPosition + deltaPosition, time);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
