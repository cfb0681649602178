/*
 * Runs a melee weapon's hit effects and swing state in Unity. Update keeps clearing the Animator's
 * "isAttacking" flag once the end-of-attack handler has asked for it. Hit pushes a struck
 * rigidbody and picks a particle prefab from the struck object's material name. BreakGlass
 * shatters a BreakGlass object along a plane given by the caller. The private animation handlers
 * turn the trail on and off and change the attack time shifter's modifier. Attack only records the
 * ray and mask, so subclasses supply the real attack.
 */
using UnityEngine;
using System;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public abstract class MeleeWeapon : Weapon {

	#region Header Objects
    [Header("MeleeWeapon")]
	protected Collider 			hitbox;
    #endregion

    protected Animator 			animator;
    /// <summary>
    /// Set by AttackAnimationEnd. While it is true, Update keeps writing false to "isAttacking"
    /// until the Animator reads back false.
    /// </summary>
    protected bool 				forceAnimationEnd;

    [SerializeField]
    protected AudioClip 		SFXHit;

    protected MeleeTrailBuilder			trail;
    protected GameObject				particlesMetal;
    protected GameObject				particlesGlass;
    protected GameObject				particlesWall;

    protected GameObject				attackingPlane;

    public float  						force = 10.0f;
    public bool 						breakGlass = true;

    public float  						attackingPlaneRange;
    public float  						attackingPlaneWidth;
    public float  						attackingPlaneHeight;
    public float 						attackingPlaneAngle;

    protected float 					reAttackTimer;

    /// <summary>
    /// Stored by Attack and not read anywhere in this class.
    /// </summary>
    protected Ray						lastAttackRay;
    protected LayerMask					lastLayerMask;

	protected override void Awake() {
		base.Awake();
		animator = GetComponent<Animator>();
		// Each prefab may be null if its resource path is missing. Hit skips the particle effect
		// when the chosen prefab is null.
		particlesMetal = Resources.Load("Prefabs/Particles/Katana Sparks") as GameObject;
        particlesGlass = Resources.Load("Prefabs/Particles/Glass Cut") as GameObject;
        particlesWall = Resources.Load("Prefabs/Particles/testWall") as GameObject;
	}

	protected override void Update() {
		base.Update();

		// Update resets the flag only after the Animator reports the bool as false. Until then the
		// same request is repeated each frame.
		if (forceAnimationEnd)
		{
			animator.SetBool("isAttacking", false);
			if (!animator.GetBool("isAttacking"))
			{
				forceAnimationEnd = false;
			}
		}
	}

	///* Melee weapons should not use regular attack */
	public override void Attack(Ray ray, LayerMask mask) {
        // Records the ray and mask without attacking, so a subclass that does not override Attack
        // never hits anything from here.
        lastAttackRay = ray;
        lastLayerMask = mask;
	}

    protected void AttackWithPlane()
    {
        Transform gameCam = CameraManager.Instance.StandardCameraTransform;

        // At most one attacking plane exists per weapon. The previous one is destroyed before a
        // new one is made at the standard camera's position and rotation.
        if (attackingPlane != null)
        {
            Destroy(attackingPlane);
        }

        
        attackingPlane = Instantiate(Resources.Load("Prefabs/Weapons/AttackingPlane") as GameObject, gameCam.position, gameCam.rotation) as GameObject;
        if (attackingPlane != null)
        {
            // The plane is parented to the weapon so it follows it. Its first child must carry an
            // AttackingPlane component, which is handed this weapon.
            attackingPlane.transform.parent = transform;
            attackingPlane.transform.GetChild(0).gameObject.GetComponent<AttackingPlane>().Setup(this);
        }
    }

    public virtual void AttackGameObject(GameObject g, Vector3 point, GameObject planeGameObject)
    {

    }


	/* Put Code to break objects imputing an impact force */
	public virtual void Hit(Collision col) {
		// Collisions that report no contact points are ignored entirely.
		if (col.contacts.Count() > 0) {
			ContactPoint contact = col.contacts[0];
			//hit impulse -> only custom object has a rigidbody
			if (col.gameObject.GetComponent<Rigidbody>() != null) {
                // The impulse is the hitbox rigidbody's velocity normalized, so it always has
                // magnitude 1 whatever the swing speed, applied at the first contact point.
                col.gameObject.GetComponent<Rigidbody>().AddForceAtPosition(hitbox.GetComponent<Rigidbody>().velocity.normalized, col.contacts[0].point, ForceMode.Impulse);
				Debug.DrawRay(col.contacts[0].point, hitbox.GetComponent<Rigidbody>().velocity * 10.0f, Color.magenta, 5.0f);
			}

			//particles
            if (col.gameObject.GetComponent<Renderer>() != null) {
                GameObject sparks;
                // The particle prefab depends only on the prepared name of the struck renderer's
                // material. Names not listed get no particles.
                switch (StringTools.PrepareMaterialName(col.gameObject.GetComponent<Renderer>().material.name))
                {
                    case "TestMat_Glass_Diamond": sparks = particlesGlass; break;
                    case "BulletMaterial": sparks = particlesMetal; break; // metall handle
                    case "Material #37": sparks = particlesMetal; break; // pistol gun metall
                    case "Concrete": sparks = particlesWall; break; // puff for wall
                    default: sparks = null; break;
                }

                if (sparks != null)
                {
                    // The effect is rotated so its local down axis points along the contact
                    // normal, and it is destroyed after 0.5 seconds.
                    GameObject test = Instantiate(sparks, contact.point, Quaternion.FromToRotation(Vector3.down, contact.normal)) as GameObject;
                    Destroy(test, 0.5f);
                }
                
			}
		}
	}

    protected void Swing()
    {
        // Starts the swing through the Animator. It is cleared again only through the
        // forceAnimationEnd path in Update.
        animator.SetBool("isAttacking", true);
    }


	public virtual void BreakGlass(Collision col, Vector3 normal, Vector3 direction, Vector3 forward) {

		// The glass breaks only if the struck object has a BreakGlass component. The debug plane
		// is drawn at the first contact either way, so col must have at least one contact.
		BreakGlass glass = col.gameObject.GetComponent<BreakGlass>();
		if (glass != null) {
			glass.Break();
			glass.InitPlanarScattering(col.contacts[0].point, normal, direction, forward);	// call fragmentation
		}

		//debug
		MainDebug.DrawPlane(col.contacts[0].point, normal, 1.0f);
	}


	public virtual Vector3 GetPushDirection() {
		return transform.forward;
	}

	///* Animator Stuff */
	public void SetTrail(MeleeTrailBuilder t) {
		trail = t;
	}

	/// <summary>
	/// Sets the time shifter's modifier to 0.1 and turns on the trail. SetTrail must have been
	/// called first, or trail is null here.
	/// </summary>
	private void AttackAnimationStart() {
        attackTimeShifter.CurrentTimeModifier = 0.1f;
		trail.isActive = true;
	}

	/// <summary>
	/// Turns off only the trail and leaves the time modifier at 0.1 until AttackAnimationEnd.
	/// </summary>
	private void AttackAnimationLethalEnd() {
		trail.isActive = false;
	}

	/// <summary>
	/// Asks Update to clear "isAttacking" and sets the time shifter's modifier back to 0.
	/// </summary>
	private void AttackAnimationEnd() {
		forceAnimationEnd = true;
        attackTimeShifter.CurrentTimeModifier = 0.0f;
    }

}
