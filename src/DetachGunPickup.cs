/*
 * Lets a held gun go as a free physics pickup: a few frames after start, Detach removes this
 * component and any joint, frees the Rigidbody, moves the object under the pickups folder, and
 * then either tosses it or drops it gently.
 */
using UnityEngine;

public class DetachGunPickup : MonoBehaviour {

	public float TimeToDetach = 0.3f;
	int count = 7;
	public bool dropSoftly = false;
	Vector3 lastPosition;
	public Rigidbody rbToConnect;

	// Use this for initialization
	void Start () 
	{
		if( rbToConnect != null ) 
		{
			FixedJoint fj = gameObject.AddComponent<FixedJoint>( );
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			transform.position = transform.position;
			transform.rotation = transform.rotation;
		}
		// Overwriting the inspector value means the time check passes on the first frame it runs,
		// so only count delays the detach.
		TimeToDetach = -10;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// count starts at 7, so six frames return early and the seventh calls Detach.
		count--;
		if( count > 0 ) 
		{
			return;
		}
		TimeToDetach -= Time.deltaTime;
		if( TimeToDetach < 0.0f ) 
		{
			Detach( );
		}
		lastPosition = transform.position;
	}

	public void Detach( ) 
	{
		// Destroy takes effect at the end of the frame, so the code below still runs.
		Destroy( this );
		GetComponent<Rigidbody>( ).isKinematic = false;
		gameObject.transform.parent = Folders.Pickups;
		Vector3 throwVector = (transform.position - lastPosition).normalized;
		Destroy( gameObject.GetComponent<Joint>( ) );
		if( !dropSoftly ) 
		{
			GetComponent<Rigidbody>( ).AddForce( throwVector + Random.insideUnitSphere * 5.55f + Vector3.up * 2, ForceMode.Acceleration );
			GetComponent<Rigidbody>( ).AddTorque( Random.insideUnitSphere * 20, ForceMode.Impulse );
		}
		else 
		{
			GetComponent<Rigidbody>( ).velocity = Vector3.zero;
			GetComponent<Rigidbody>( ).AddForce( throwVector.normalized * 0 + Random.insideUnitSphere * 0.05f + Vector3.up * 0.005f, ForceMode.Acceleration );
			GetComponent<Rigidbody>( ).AddTorque( Random.insideUnitSphere * 0.1f, ForceMode.Impulse );
		}
	}
}
