/*
 * Runs an explosion through the state read in Update: Armed counts down, Exploding grows a radius
 * each frame, and Ended does nothing. Explode starts the blast by freezing the rigidbody, spawning
 * the blastwave and particles, and playing the sound and player feedback. While the radius is
 * under effectiveRadius, EnvironmentInteraction runs through Shred each time processingDelay worth
 * of radius has grown, pushing and shattering nearby colliders. Once the radius reaches
 * targetRadius, the object and its blastwave are destroyed.
 */
using UnityEngine;

public class Explosive : MonoBehaviour
{
	public ExplosiveState state;
	[SerializeField]
	protected bool armOnInstantiate;

	private float currentRadius;
	[SerializeField]
	protected float explosionPower = 200f;

	[SerializeField]
	protected float targetRadius = 12f;

	[SerializeField]
	protected float effectiveRadius = 8f;

	[SerializeField]
	protected float radiusSpeed = 20f;

	/// <summary>
	/// This is measured in radius units, not seconds. processingLimiter gathers the same per-frame
	/// growth as currentRadius, and the environment check runs once that total reaches this value.
	/// </summary>
	private float processingDelay = 0.03f;
	private float processingLimiter;

	[SerializeField]
	public float countdown = 1f;
	public float timer;

	public AudioClip explosionSound;
	public GameObject particlesPrefab;
	public GameObject blastwavePrefab;

	private GameObject blastwaveInstance;
	public GameObject player;

	private GameObject debugSphere;

	protected virtual void Start()
	{
		if (armOnInstantiate)
		{
			state = ExplosiveState.Armed;
		}

		player = GameObject.FindWithTag("Player");
		explosionSound = AudioManager.AudioClips["Sounds/Source/explosion"];
	}

	protected virtual void Update()
	{
		switch (state)
		{
			case ExplosiveState.Armed:
				Countdown();
				break;
			case ExplosiveState.Exploding:
				ProcessExplosion();
				break;
			case ExplosiveState.Ended:
				break;
		}
	}

	public virtual void Arm()
	{
		state = ExplosiveState.Armed;
	}

	public virtual void Explode()
	{
		// Stops a second call from spawning another blastwave and sound.
		if (state == ExplosiveState.Exploding) return;

		if (gameObject.GetComponent<GunPickup>() != null)
			gameObject.GetComponent<GunPickup>().MakeUnpickable();

		// A hand grenade is thrown armed instead of exploding here, so this call leaves state
		// unchanged.
		if (gameObject.GetComponent<HandGrenade>() != null)
		{
			gameObject.GetComponent<HandGrenade>().ThrowArmed();
			return;
		}

		state = ExplosiveState.Exploding;

		blastwaveInstance = Instantiate(blastwavePrefab, transform.position, transform.rotation) as GameObject;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
		AudioManager.Instance.PlayClip(explosionSound, null, 1f, AudioManager.Instance.mixerSfxEnvironment);
		GameObject.FindWithTag("Player").GetComponent<PlayerActions>().ShakeGlowReaction(transform.position);

		if (particlesPrefab != null)
		{
			var gameObject = Instantiate(particlesPrefab, transform.position, transform.rotation) as GameObject;
			if (gameObject != null)
			{
				gameObject.transform.parent = Folders.Particles;
				Destroy(gameObject, 5);
			}
		}
	}

	private void SpawnDecalInDirection(Vector3 pos, Vector3 dir, float radius)
	{
		var collision = Physics.RaycastAll(pos - dir * 0, dir, radius);
		if (collision.Length <= 0) return;

		var data = collision[0];

		if (data.transform.gameObject.isStatic && data.distance < radius)
		{
			StaticDecals.SpawnRemoteDecal(
				"Concrete",
				data.point,
				data.normal,
				data.point - transform.position,
				new Vector3(1.6f, 16, 1.6f),
				.5f
			);
		}
	}

	/// <summary>
	/// Spreads points on a unit sphere along a golden-angle spiral: y steps evenly inside (-1, 1),
	/// and each point turns by phi about the y axis. With numberOfPoints 4, incr is 0.5 and y takes
	/// -0.75, -0.25, 0.25 and 0.75.
	/// </summary>
	public Vector3[] UniformPointsOnSphere(float numberOfPoints)
	{
		var finalPoints = new System.Collections.Generic.List<Vector3>();
		var phi = Mathf.PI * (3.0f - Mathf.Sqrt(5.0f));
		var incr = 2.0f / numberOfPoints;
		var halfIncr = 0.5f * incr;

		for (int k = 0; k < numberOfPoints; k++)
		{
			var y = ((float)k * incr) - 1 + halfIncr;
			var radius = Mathf.Sqrt(1 - y * y);
			var theta = phi * k;

			var v = new Vector3(Mathf.Cos(theta) * radius, y, Mathf.Sin(theta) * radius);

			if (!finalPoints.Contains(v))
				finalPoints.Add(v);
		}

		return finalPoints.ToArray();
	}

	protected virtual void Countdown()
	{
		// The test is strict, so with countdown 1 the blast starts on the first frame after the
		// timer passes one second. State is also set here, so the Exploding branch runs next frame
		// even when Explode took the hand-grenade path.
		if (timer > countdown)
		{
			Explode();
			state = ExplosiveState.Exploding;
		}
		else
		{
			timer += Time.deltaTime;
		}
	}

	protected virtual void ProcessExplosion()
	{
		if (currentRadius < targetRadius)
		{
			// With radiusSpeed 20 at 60 frames per second, each step adds about 0.33. The default
			// targetRadius of 12 is reached in about 0.6 s, and effectiveRadius 8 in about 0.4 s.
			var amount = radiusSpeed * Time.deltaTime;
			currentRadius += amount;
			processingLimiter += amount;

			if (blastwaveInstance != null)
			{
				blastwaveInstance.transform.localScale = new Vector3(targetRadius, targetRadius, targetRadius);
				blastwaveInstance.GetComponent<Renderer>().material.SetFloat("_Alpha", targetRadius);
			}
		}
		else
		{
			// Unity destroys the object at the end of the frame, so the damage check below still
			// runs this frame.
			Destroy(gameObject);

			if (blastwaveInstance != null) Destroy(blastwaveInstance);
		}

		if (currentRadius < effectiveRadius && processingLimiter >= processingDelay)
		{
			processingLimiter = 0;
			EnvironmentInteraction();
		}
	}

	private void Shred(Collider col)
	{
		// With chance at 1, the random test passes and each division leaves the force unchanged.
		float chance = 1;

		if (col.gameObject.GetComponent<Rigidbody>() != null && Random.value <= chance)
		{
			// The else belongs to the layer test. Objects on DeadEnemies get twice the power (400
			// by default) with less lift, other rigidbodies get 0.3 times it (60), and Glass and
			// Special skip this block.
			if (col.gameObject.tag != "Glass" && col.gameObject.tag != "Special")
				if (col.gameObject.layer != LayerMask.NameToLayer("DeadEnemies"))
					col.gameObject.GetComponent<Rigidbody>().AddExplosionForce(explosionPower * 0.3F / chance, transform.position, targetRadius, 1.05F, ForceMode.Force);
				else
					col.gameObject.GetComponent<Rigidbody>().AddExplosionForce(explosionPower * 2F / chance, transform.position, targetRadius, 0.55F, ForceMode.Force);

			// Glass gets only a slight push: 200 / 2500 = 0.08 by default.
			if (col.gameObject.tag == "Glass")
				col.gameObject.GetComponent<Rigidbody>().AddExplosionForce(explosionPower / 2500F / chance, transform.position, targetRadius, 0.75f, ForceMode.Force);
		}

		GameObject go = col.gameObject;

		// Shattering is queued on ShatterableScheduler, not done here, and only while the blast is
		// still inside effectiveRadius.
		if (Random.value > 0 && currentRadius < effectiveRadius)
		{
			Shatterable shatterable = go.GetComponent<Shatterable>();

			if (shatterable != null)
			{
				ShatterableScheduler.Add(new ShatterOrder().ShatterNoForce(shatterable));
			}

			BreakGlass breakGlassComponent = go.GetComponent<BreakGlass>();
			if (breakGlassComponent != null)
			{
				ShatterableScheduler.Add(new ShatterOrder().ShatterGlass(breakGlassComponent, transform.position));
			}
		}
	}

	private void PlayerInteraction()
	{
		if (player == null)
			return;

		Vector3 playerDistance = player.transform.position - transform.position;

		float distance = playerDistance.magnitude;

		if (distance >= targetRadius)
			return;

		// Kills only when the player is inside effectiveRadius and targetRadius itself is below
		// effectiveRadius. A player who is already dying is left alone.
		if (distance < effectiveRadius && targetRadius < effectiveRadius) // if explosion is powerful enough to affect the player
			if (PlayerActions.CURRENT.state != PlayerState.Dying)
				player.GetComponent<PlayerActions>().Kill(transform.position, false, false);
	}

	protected virtual void EnvironmentInteraction()
	{
		// Gathers colliders across the full targetRadius, not the current radius, and Shred then
		// decides per collider.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, targetRadius);
		foreach (var hitCollider in hitColliders)
			Shred(hitCollider);
	}
}
