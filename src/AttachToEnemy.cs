/*
 * Once the game has updated five frames, hands this object's GunPickup to TargetTransform with the
 * given offsets, then removes the component.
 */
using UnityEngine;

public class AttachToEnemy : MonoBehaviour {
	public Transform TargetTransform;
	public Vector3 PositionOffset = Vector3.zero;
	public Vector3 RotationOffset = Vector3.zero;
	/// <summary>
	/// Update decrements this on calls one to five and acts on the sixth.
	/// </summary>
	int updateTimer =5;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(updateTimer > 0){
			updateTimer--;
			return;
		}

		GunPickup g = GetComponent<GunPickup>();
		if(g!=null && TargetTransform != null){
			g.AttachToEnemy(TargetTransform,PositionOffset,Quaternion.Euler(RotationOffset),0f,true);
		}
		// Removes only this component, so the attach runs once even when a pickup or target is
		// missing.
		Destroy(this);
	}
}
