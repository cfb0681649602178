using System;
using UnityEngine;
using Utilities.CameraEffects;
using Object = UnityEngine.Object;

/// <summary>
/// Not destroyed after firing, so the player is teleported again on every entry.
/// </summary>
public class TeleportTrigger : MonoBehaviour
{
	// Assign these manually otherwise things are way too slow
	public Transform Target;
	public Transform LookTarget;
	public string Notification = string.Empty;
	
	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}

	void OnTriggerEnter(Collider col) 
	{
		// Target is passed unchecked, so it must be assigned in the scene.
		if (col.gameObject.tag == "Player")
		{
			// Move player camera instantly without time control bugging out or slow movement
			PlayerActions.InstantTeleport(this.Target);
			
			// Just a little camera effect to "mask" the change
			CameraEffectsManager.Instance["StaticPunch"].Play();
			
			// Leaving Notification empty skips the text.
			if (this.Notification != string.Empty)
			{
				TextManager.DisplayQuick(this.Notification, 0.4f);
			}
			
			// Point camera towards important object
			if (this.LookTarget != null)
			{
				// Called after the teleport, so the look request comes once the player has moved.
				PlayerLookater.GetInstance().LookAtMePlayer(this.LookTarget.position);
			}
		}
	}
}
