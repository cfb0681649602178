using UnityEngine;

public class BloodParticleCustomScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// On first contact the particle sticks at the hit point: physics is removed and this script
	/// destroys itself.
	/// </summary>
	void OnCollisionEnter (Collision col)
	{
		Destroy(gameObject.GetComponent<Rigidbody>());
		Destroy(gameObject.GetComponent<Collider>());

		transform.position = col.contacts[0].point;
		Destroy (this);
	}


}
