/*
 * Trigger handler for a thrown katana, skipped entirely when DroppedByEnemy is set. Moving faster
 * than 0.1, it breaks glass and shatters gun pickups that are not mid-pickup. Any touch by a
 * bullet shatters the katana itself. AttachKatanaToBodyPart pins the katana to a body part's
 * rigidbody with a FixedJoint.
 */
using UnityEngine;

public class KatanaThrow : MonoBehaviour
{
	public Rigidbody ParentRigidBody;
	public KatanaPickup KatanaPickup;
	public Collider Trigger;
	public GameObject EnemyImpactParticlesPrefab;
	public bool DroppedByEnemy;
	private GameObject _bodyPart;
	private Vector3 _positionOffset;
	private Quaternion _rotationOffset;

	public Vector3 GetVelocity()
	{
		return ParentRigidBody.velocity;
	}

	public void AttachKatanaToBodyPart(GameObject bodyPart)
	{
		KatanaPickup.DisablePhysics(false, false);
		Trigger.enabled = false;
		KatanaPickup.MakeInstantlyPickable();
		// KatanaSticker checks BodyPart when it nails the katana, to credit the achievement.
		KatanaPickup.BodyPart = bodyPart;
		KatanaPickup.FixedJoint = KatanaPickup.gameObject.AddComponent<FixedJoint>();
		// Auto-configuring the anchor keeps the katana's current pose relative to the body part.
		KatanaPickup.FixedJoint.autoConfigureConnectedAnchor = true;
		KatanaPickup.FixedJoint.connectedBody = bodyPart.GetComponent<Rigidbody>();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (DroppedByEnemy) { return; }
		if (other.gameObject.layer == LayerMask.NameToLayer("Glass"))
		{
			if (ParentRigidBody.velocity.magnitude > 0.1f)
			{		
				BreakGlass breakGlass = other.gameObject.GetComponent<BreakGlass>();
				breakGlass.Break(); 
				breakGlass.InitRadialScattering(KatanaPickup.transform.position,ParentRigidBody.velocity.normalized * 20);
				PlayerActions.ShakeGlowReaction(0.1f);
			}
		}
		else if(other.gameObject.layer == LayerMask.NameToLayer("Pickups"))
		{
			if(ParentRigidBody.velocity.magnitude > 0.1f)
			{
				GunPickup gunPickup = other.gameObject.GetComponent<GunPickup>();
				if (gunPickup == null)
				{
					// The collider may sit on a child of the GunPickup, so the parents are
					// searched too.
					gunPickup = other.gameObject.GetComponentInParent<GunPickup>();
				}

				if (gunPickup != null)
				{
					if (!gunPickup.IsInPickupAnimation)
					{
						gunPickup.Shatter();
					}
				}
			}
		}
		else if(other.gameObject.layer == LayerMask.NameToLayer("Bullets"))
		{
			KatanaPickup.Shatter();
		}
	}
}
