/*
 * Breaks an object into hidden fragments ahead of time and swaps them in when it is destroyed.
 * Awake either copies a prefab of pieces or slices the object with Cutinator, and FixedUpdate
 * keeps slicing in batches until the state is Ready. Until then the object sits on the NoCollision
 * layer. Bullet and melee hits lower hitPoints, which regenerate over time. At zero the object
 * hides itself, shows the fragments and drives them for explosionTime seconds before gravity
 * returns. A shatter request only takes effect in the Ready state, so each object shatters at most
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Shatterable : MonoBehaviour
{
	private void Awake()
	{
		// When shattering is switched off globally, the component is disabled and no fragments are
		// built.
		if (!MainDebug.isShatteringActive)
		{
			base.enabled = false;
			return;
		}
		// The real layer is stored while the object waits on NoCollision, and it is restored when
		// preparation reaches Ready.
		this.savedLayer = base.gameObject.layer;
		base.gameObject.layer = LayerMask.NameToLayer("NoCollision");
		this.maxHitPoints = this.hitPoints;
		if (this.particlesImpactPrefab == null)
		{
			this.particlesImpactPrefab = (Resources.Load("Particle Emitters/shatterableImpactParticles") as GameObject);
		}
		if (this.particlesTrailingPrefab == null)
		{
			this.particlesTrailingPrefab = (Resources.Load("Particle Emitters/shatterableTrailingParticles") as GameObject);
		}
		if (this.shatterSound == null)
		{
			this.shatterSound = AudioManager.AudioClips["Sounds/Source/particle1"];
		}
		this.state = CachedExplosionState.Preparing;
		if (this.shatteredObjectPrototype == null)
		{
			this.cachedFragments = new GameObject
			{
				name = "cachedFragments"
			};
		}
		else
		{
			// A prototype supplies finished fragments, so the object is Ready at once and keeps
			// its layer. Its scale is copied so the pieces match the object's size.
			this.cachedFragments = UnityEngine.Object.Instantiate<GameObject>(this.shatteredObjectPrototype);
			this.cachedFragments.name = "cachedFragments";
			this.state = CachedExplosionState.Ready;
			base.gameObject.layer = this.savedLayer;
			this.cachedFragments.transform.localScale = base.transform.localScale;
		}
		// Fragments sit under this object at its position, so they move with it until they are
		// shown.
		this.cachedFragments.transform.parent = base.gameObject.transform;
		this.cachedFragments.transform.position = base.gameObject.transform.position;
		if (this.shatteredObjectPrototype == null)
		{
			// Without a prototype, one synchronous attempt is made here; if the state stays
			// Preparing, FixedUpdate finishes the work.
			this.PrepareCachedFragments();
		}
		this.cachedFragments.SetActive(false);
	}

	private void FixedUpdate()
	{
		CachedExplosionState state = this.state;
		// Preparing continues batched slicing, and Exploding drives the fragments by the scatter
		// type that the chosen Shatter method set.
		switch (state)
		{
		case CachedExplosionState.Preparing:
			this.PrepareCachedFragmentsParallel();
			break;
		case CachedExplosionState.Exploding:
			this.counter++;
			if (this.scatterType == ShatterScatterType.Radial)
			{
				this.ProcessExplosionCenter(1f);
			}
			else if (this.scatterType == ShatterScatterType.Planar)
			{
				this.ProcessExplosionPlane();
			}
			else if (this.scatterType == ShatterScatterType.Explosion)
			{
				// Explosion uses a multiplier of 1000, giving a force of 100000 where Radial gives
				// 100, and applies it in a single step.
				this.ProcessExplosionCenter(1000f);
			}
			else if (this.scatterType == ShatterScatterType.None)
			{
				this.ProcessExplosionNone();
			}
			break;
		}
		// One point returns every regenerationSpeed seconds, up to the starting value. For
		// example, 3 points hit twice leave 1, and half a second later there are 2. This runs in
		// every state.
		if (Time.time - this.lastRegen > this.regenerationSpeed)
		{
			this.hitPoints++;
			if (this.hitPoints > this.maxHitPoints)
			{
				this.hitPoints = this.maxHitPoints;
			}
			this.lastRegen = Time.time;
		}
	}

	/// <summary>
	/// Used only with useTrigger. A bullet is deflected and hits along its velocity, which produces
	/// impact particles. A melee hitbox hits with no direction.
	/// </summary>
	private void OnTriggerEnter(Collider col)
	{
		if (!this.useTrigger)
		{
			return;
		}
		if (col.gameObject.GetComponent<Bullet>() != null)
		{
			Debug.Log("shatterable trigger enter");
			col.gameObject.GetComponent<Bullet>().AlterDirection();
			this.Hit(col.transform.position, col.GetComponent<Rigidbody>().velocity.normalized);
			return;
		}
		if (col.gameObject.GetComponent<MeleeWeaponHitbox>() != null)
		{
			this.Hit(col.transform.position, default(Vector3));
		}
	}

	/// <summary>
	/// This is the reverse of the trigger path: a bullet hit carries no direction, while a melee
	/// hit uses its rigidbody velocity. The hit point is the first contact.
	/// </summary>
	private void OnCollisionEnter(Collision col)
	{
		if (this.useTrigger)
		{
			return;
		}
		if (col.gameObject.GetComponent<Bullet>() != null)
		{
			Debug.Log("shatterable collision enter");
			this.Hit(col.contacts[0].point, default(Vector3));
			return;
		}
		if (col.gameObject.GetComponent<MeleeWeaponHitbox>() != null)
		{
			this.Hit(col.contacts[0].point, col.gameObject.GetComponent<Rigidbody>().velocity.normalized);
		}
	}

	/// <summary>
	/// Runs all desiredCutAttempts rounds in one call. Each round cuts every current piece by a
	/// plane through the object's position with a random normal.
	/// </summary>
	private void PrepareCachedFragments()
	{
		if (this.state == CachedExplosionState.Preparing)
		{
			// Tries the first slice once; if it yields no pieces, FixedUpdate keeps retrying across frames.
			this.fragmentList = Cutinator.Slice(base.gameObject, 0f, false);
			if (this.fragmentList == null || this.fragmentList.Count == 0)
			{
				return;
			}
			for (int i = 0; i < this.desiredCutAttempts; i++)
			{
				this.fragmentList = this.CutAllItemsInList(this.fragmentList, base.gameObject.transform.position, UnityEngine.Random.insideUnitSphere);
			}
			base.gameObject.layer = this.savedLayer;
			this.state = CachedExplosionState.Ready;
		}
	}

	/// <summary>
	/// Pieces that split are replaced by parts placed under cachedFragments; pieces that don't
	/// split stay where they are.
	/// </summary>
	private List<GameObject> CutAllItemsInList(List<GameObject> list, Vector3 pos, Vector3 norm)
	{
		for (int i = 0; i < list.Count; i++)
		{
			int index = i;
			List<GameObject> list2 = Cutinator.Slice(list[index], pos, norm, 0.1f, true, false);
			if (list2.Count > 0)
			{
				list.RemoveAt(index);
				for (int j = 0; j < list2.Count; j++)
				{
					list2[j].transform.parent = this.cachedFragments.transform;
					list.Add(list2[j]);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Spreads slicing over physics steps, doing at most cutsPerFrame actions per call and keeping
	/// cutAttempts between calls. With both defaults at 100, the first call makes the initial slice
	/// and 99 cuts, and the next call makes the 100th cut and then sets Ready.
	/// </summary>
	private void PrepareCachedFragmentsParallel()
	{
		// The fragment holder is active only while slicing and is hidden again after each batch.
		this.cachedFragments.SetActive(true);
		for (int i = 0; i < Shatterable.cutsPerFrame; i++)
		{
			// An empty list means the first slice of the whole object has not yet produced pieces,
			// so it is retried; retries don't count toward cutAttempts.
			if (this.fragmentList == null || this.fragmentList.Count == 0)
			{
				this.fragmentList = Cutinator.Slice(base.gameObject, 0f, false);
			}
			else
			{
				if (this.cutAttempts >= this.desiredCutAttempts)
				{
					this.state = CachedExplosionState.Ready;
					base.gameObject.layer = this.savedLayer;
					break;
				}
				this.fragmentList = this.CutRandomItemFromList(this.fragmentList);
				// Attempts count whether or not the chosen piece split.
				this.cutAttempts++;
			}
		}
		this.cachedFragments.SetActive(false);
	}

	/// <summary>
	/// Cuts one random piece. On success its parts replace it under cachedFragments; on failure the
	/// list is unchanged.
	/// </summary>
	private List<GameObject> CutRandomItemFromList(List<GameObject> list)
	{
		if (list.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, list.Count);
			List<GameObject> list2 = Cutinator.Slice(list[index], 1E-05f, true);
			if (list2.Count > 0)
			{
				list.RemoveAt(index);
				for (int i = 0; i < list2.Count; i++)
				{
					list2[i].transform.parent = this.cachedFragments.transform;
					list.Add(list2[i]);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// For explosionTime seconds after shattering, each fragment gets an explosion force of 100
	/// times forceMultiplier from shatterCenter with radius 10, with gravity off. After that the
	/// state becomes Finished and gravity returns.
	/// </summary>
	public void ProcessExplosionCenter(float forceMultiplier = 1f)
	{
		if (Time.time - this.TimeExploded < this.explosionTime)
		{
			if (this.applyForceOnlyOnce)
			{
				// Moving the start 100 seconds back makes the next step see the window as over, so
				// the force lands in exactly one step.
				this.TimeExploded -= 100f;
			}
			foreach (Transform transform in this.cachedFragments.transform)
			{
				transform.GetComponent<Rigidbody>().AddExplosionForce(100f * forceMultiplier, this.shatterCenter, 10f, 0f, ForceMode.Force);
				transform.GetComponent<Rigidbody>().useGravity = false;
			}
			return;
		}
		this.state = CachedExplosionState.Finished;
		foreach (Transform fragment in this.cachedFragments.transform)
		{
			fragment.GetComponent<Rigidbody>().useGravity = true;
		}
	}

	public void ProcessExplosionNone()
	{
		if (Time.time - this.TimeExploded >= this.explosionTime)
		{
			this.state = CachedExplosionState.Finished;
			foreach (Transform fragment in this.cachedFragments.transform)
			{
				fragment.GetComponent<Rigidbody>().useGravity = true;
			}
		}
	}

	/// <summary>
	/// Projects the point onto the plane. For example, a plane through the origin with an upward
	/// normal maps (1, 2, 3) to (1, 0, 3).
	/// </summary>
	private Vector3 GetNearestPointOnAPlane(Plane plane, Vector3 point)
	{
		return point - plane.normal * plane.GetDistanceToPoint(point);
	}

	/// <summary>
	/// Each fragment with a BoxCollider gets 50 outward from the object's position and 120 away
	/// from the nearest plane point to its bounds center. This pushes pieces off both sides of the
	/// plane.
	/// </summary>
	public void ProcessExplosionPlane()
	{
		if (Time.time - this.TimeExploded < this.explosionTime)
		{
			foreach (Transform transform in this.cachedFragments.transform)
			{
				if (this.applyExplosionForce)
				{
					BoxCollider boxCollider = transform.GetComponent<Collider>() as BoxCollider;
					if (boxCollider != null)
					{
						Vector3 center = boxCollider.bounds.center;
						Vector3 nearestPointOnAPlane = this.GetNearestPointOnAPlane(this.shatterPlane, center);
						transform.GetComponent<Rigidbody>().AddExplosionForce(50f, base.transform.position, 10f, 0f, ForceMode.Force);
						transform.GetComponent<Rigidbody>().AddExplosionForce(120f, nearestPointOnAPlane, 10f, 0f, ForceMode.Force);
					}
				}
				transform.GetComponent<Rigidbody>().useGravity = false;
			}
			return;
		}
		this.state = CachedExplosionState.Finished;
		foreach (Transform fragment in this.cachedFragments.transform)
		{
			fragment.GetComponent<Rigidbody>().useGravity = true;
		}
	}

	public void ShatterPlanar(Plane plane)
	{
		this.scatterType = ShatterScatterType.Planar;
		this.shatterPlane = plane;
		this.ShatterInternal();
	}

	public void ShatterRadial()
	{
		this.ShatterRadial(base.transform.position);
	}

	public void ShatterRadial(Vector3 center)
	{
		this.scatterType = ShatterScatterType.Radial;
		this.shatterCenter = center;
		this.ShatterInternal();
	}

	public void ShatterExplosion()
	{
		this.ShatterExplosion(base.transform.position);
	}

	public void ShatterExplosion(Vector3 center)
	{
		this.scatterType = ShatterScatterType.Explosion;
		this.shatterCenter = center;
		this.applyForceOnlyOnce = true;
		this.ShatterInternal();
	}

	public void ShatterNoForce()
	{
		this.scatterType = ShatterScatterType.None;
		this.applyExplosionForce = false;
		this.ShatterInternal();
	}

	private void ShatterInternal()
	{
		// Requests made before Ready or after a shatter are ignored, but hit points already lost
		// stay lost.
		if (this.state != CachedExplosionState.Ready)
		{
			return;
		}
		// The original object keeps its place but loses its collider and renderer, and any
		// rigidbody is frozen.
		base.gameObject.GetComponent<Collider>().enabled = false;
		base.gameObject.GetComponent<Renderer>().enabled = false;
		if (base.GetComponent<Rigidbody>())
		{
			base.GetComponent<Rigidbody>().freezeRotation = true;
			base.GetComponent<Rigidbody>().isKinematic = true;
		}
		DynamicDecals component = base.gameObject.GetComponent<DynamicDecals>();
		if (component)
		{
			component.Disable();
		}
		this.cachedFragments.SetActive(true);
		foreach (object obj in this.cachedFragments.transform)
		{
			Transform transform = (Transform)obj;
			UnityEngine.Object.Destroy(base.gameObject.GetComponent<Exploder.Fragment>());
			transform.GetComponent<Rigidbody>().useGravity = false;
			// Random.value is never negative, so every fragment with a collider gets the HDR phase
			// animation.
			if (transform.GetComponent<Collider>() != null && UnityEngine.Random.value > -0.2f)
			{
				AnimHDRPhase.AddAnimHDRPhaseComponent(transform.gameObject, 0f, 10f, null);
			}
		}
		this.TimeExploded = Time.time;
		// Impact particles appear only for hits that carried a direction. They are unparented and
		// removed after 10 seconds.
		if (this.shatterDirection != Vector3.zero)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.particlesImpactPrefab, this.shatterCenter, Quaternion.LookRotation(this.shatterDirection)) as GameObject;
			gameObject.transform.parent = null;
			Debug.Log(string.Concat(new object[]
			{
				"shatterDirecton: ",
				this.shatterDirection,
				", ",
				gameObject.transform.rotation
			}));
			UnityEngine.Object.Destroy(gameObject, 10f);
		}
		GameObject gameObject2 = null;
		// Makes one trailing emitter per fragment, but each emitter picks a random child, so some
		// fragments may get several and others none. Each is centred on its child's box collider
		// and removed after 10 seconds.
		for (int i = 0; i < this.cachedFragments.transform.childCount; i++)
		{
			Transform child = this.cachedFragments.transform.GetChild(UnityEngine.Random.Range(0, this.cachedFragments.transform.childCount));
			Quaternion rotation = Quaternion.FromToRotation(Vector3.down, UnityEngine.Random.insideUnitSphere);
			gameObject2 = (UnityEngine.Object.Instantiate(this.particlesTrailingPrefab, child.gameObject.transform.position, rotation) as GameObject);
			if (gameObject2 != null)
			{
				gameObject2.transform.parent = child.gameObject.transform;
				BoxCollider boxCollider = child.gameObject.GetComponent<Collider>() as BoxCollider;
				if (boxCollider != null)
				{
					gameObject2.transform.localPosition = boxCollider.center;
				}
				UnityEngine.Object.Destroy(gameObject2, 10f);
			}
		}
		GameObject.FindWithTag("Player").GetComponent<PlayerActions>().ShakeGlowReaction(base.gameObject.transform.position, 100f, 0f, 1f);
		AudioManager.Instance.PlayClip(this.shatterSound, new Vector3?(base.transform.position), 1f, AudioManager.Instance.mixerSfxEnvironment, 200, false, false, true);
		// FixedUpdate now runs the scatter step each physics step until it sets Finished.
		this.state = CachedExplosionState.Exploding;
	}

	private void Hit()
	{
		this.Hit(base.transform.position, default(Vector3));
	}

	private void Hit(Plane plane)
	{
		this.hitPoints--;
		if (this.hitPoints <= 0)
		{
			this.ShatterPlanar(plane);
		}
	}

	/// <summary>
	/// Every hit costs one point and overwrites shatterDirection. At zero points the object
	/// shatters radially from hitCenter.
	/// </summary>
	private void Hit(Vector3 hitCenter, Vector3 direction = default(Vector3))
	{
		this.hitPoints--;
		this.shatterDirection = direction;
		if (this.hitPoints <= 0)
		{
			this.ShatterRadial(hitCenter);
		}
	}

	/// <summary>
	/// Static, so every Shatterable shares the same batch size per physics step.
	/// </summary>
	public static int cutsPerFrame = 100;

	public int desiredCutAttempts = 100;

	public int desiredFragmentCount = 20;

	public bool useTrigger = true;

	public int hitPoints = 1;

	public float regenerationSpeed = 0.5f;

	private bool applyExplosionForce = true;

	public float explosionTime = 0.03f;

	public CachedExplosionState state;

	private ShatterScatterType scatterType;

	public bool forceSynchronous;

	public GameObject shatteredObjectPrototype;

	public AudioClip shatterSound;

	public GameObject particlesTrailingPrefab;

	public GameObject particlesImpactPrefab;

	private GameObject cachedFragments;

	private float TimeExploded;

	private List<GameObject> fragmentList;

	private int cutAttempts;

	private int maxHitPoints;

	private Vector3 shatterCenter;

	private Vector3 shatterDirection;

	private Plane shatterPlane;

	private int savedLayer;

	private float lastRegen;

	private bool applyForceOnlyOnce;

	private int counter;
}
