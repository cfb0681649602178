/*
 * Makes an object deadly on contact: while its rigidbody moves or its animation plays, hitting the
 * player can kill them and hitting an AI body part can explode its owner, and glass it hits is
 * shattered. Start caches the Rigidbody, Animation and Animator that the collision and trigger
 * handlers read, so those handlers rely on Start having run first.
 */
using UnityEngine;

public class crashOnCollision : MonoBehaviour {


	public bool CrashPlayer = false;
	public bool hasAnimation = false;
	public bool CrashEnemies = false;
	public GameObject animatedPrefab;

	private Animator animator;
	private new Animation animation;

	private Rigidbody rB;
	private bool isMoving = false;

	void Update() {


	}
	void Awake () {
		// Turns off every MeshCollider under animatedPrefab in Awake, before any Start runs.
		if (animatedPrefab != null) {
				foreach (Collider c in animatedPrefab.GetComponentsInChildren<MeshCollider> ()) {
					c.enabled = false;
				}
			}
	}

	void Start () {

	
		// GetComponentInParent checks this object first, so an Animation here or on any ancestor
		// is used.
		if(gameObject.GetComponentInParent<Animation>() != null) {
			animation = gameObject.GetComponentInParent<Animation>();
		}


		if (gameObject.GetComponent<Rigidbody>() != null) {
			rB = gameObject.GetComponent<Rigidbody>() as Rigidbody;
		}
		else  { 
			Debug.Log("Attach RigidBody");
		}


	
		if (gameObject.GetComponent<Animator>() != null) {
			animator = gameObject.GetComponent<Animator>();
		}
		else {
			// Falls back to an Animator on an ancestor when this object has none.
			animator = gameObject.GetComponentInParent<Animator>();
		}
	
	}

	void OnCollisionEnter(Collision collision) {

		var glass = collision.gameObject.GetComponent<BreakGlass>();

		if(glass != null)
		{
			glass.Break();
			// The scatter pushes against the motion: velocity (0,0,4) normalizes to (0,0,1) and
			// gives (0,0,-50) at the first contact point.
			glass.InitRadialScattering(collision.contacts[0].point,
			rB.velocity.normalized * -50f);
		}
		else
		{

		if (rB.velocity.magnitude > 0)
		{
		if(CrashPlayer) {
		if(collision.gameObject.name == "_Player") {
		PlayerActions.CURRENT.Kill(transform.position, true, true);

			}

		}
		}











		if (rB.velocity.magnitude > 0)
		{
			if(CrashEnemies) { 
				GameObject c = collision.gameObject;
				if (c.GetComponentInParent<BriraroAiBodyPart>() != null)
					{
					c.GetComponentInParent<BriraroAiBodyPart>().ExplodeParent();
					c = null;
					}
			}
		}


			// This check is separate from the velocity test: a playing Animation can kill the
			// player even if the rigidbody is still, and this call passes false as its third
			// argument.
			if (animation != null && animation.isPlaying)
		{
			if (CrashPlayer) {
				if(collision.gameObject.name == "_Player") {
				PlayerActions.CURRENT.Kill(transform.position, true, false);
				}



			}
		}

		
		if (hasAnimation == true)
		{
			// With hasAnimation set, the first non-glass hit locks the rigidbody's position and
			// rotation.
			rB.constraints = RigidbodyConstraints.FreezeAll;
		}
		}
	
	}

	void OnCollisionExit(Collision collision) {
	}
	void OnTriggerEnter(Collider other) {


		if(animator != null) { 
		// A normalizedTime below 1 means the current state on layer 0 has not finished its first
		// pass, e.g. 0.6 counts as moving and 1.2 does not.
		isMoving =	animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f;
		
		} else if(GetComponent<Animation>() != null) {
		isMoving = GetComponent<Animation>()[GetComponent<Animation>().clip.name].normalizedTime < 1f ;
		}
		
		
		
		// If neither an Animator nor an Animation is found, isMoving keeps its value from the
		// previous trigger.
		if(isMoving) {
		if(CrashPlayer) { 
		if(other.gameObject.name == "MeleeHitbox") { 
			PlayerActions.CURRENT.Kill(transform.position, true, false);
			}
		}
		
		} else if(gameObject.GetComponent<SphereCollider>()) {
		// Once motion has ended, the SphereCollider is switched off.
		gameObject.GetComponent<SphereCollider>().enabled = false;
		}


	}

}
