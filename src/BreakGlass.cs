/*
 * Makes a glass object breakable by swapping it for a prepared hierarchy of shard children. Awake
 * hides that hierarchy, can move it under Folders.Debris, and sets up every child as a light rigid
 * body with no gravity. A collision queued in collisionToHandleOnFixedUpdate is handled in the
 * next FixedUpdate and breaks the BreakGlass on the other object. Break hides this object, plays
 * sounds, shows the shards and adds particles. The Init...Scattering calls then pass the impact to
 * the BreakGlassAfter on the hierarchy and stun nearby AI bodies.
 */
using UnityEngine;
using UnityEngine.Audio;

using System.Collections.Generic;

#pragma warning disable 1591

/// <summary>
/// The base script of the package. Put this onto the object you wish to be breakable
/// </summary>
public class BreakGlass : MonoBehaviour
{
	// reference to the broken glass prefab
	public GameObject brokenGlassInstance;
	
	// mass of each shard
	[SerializeField]
	private float shardMass = 0.001f;
	
	[SerializeField]
	private float shardLifetime;
	
	[SerializeField]
	private float shardDrag;
	
	[SerializeField]
	private float shardAngularDrag = 2;
	
	// material applied to each shard
	[SerializeField]
	private Material shardMaterial;
	
	/// <summary>
	/// Axis index (0 = x, 1 = y, 2 = z) last found by GetSmallestDimension; it is overwritten for
	/// every shard, so it holds the last shard's axis and drives GetSmallestDimensionNormal.
	/// </summary>
	private int smallestDimension;
	
	public bool UnParentOnAwake = true;
	
	public AudioClip breakingSound;
	private GameObject particlesPrefab;
	
	/// <summary>
	/// Set at the end of Break and in ImmediateBreak; a later Break still notifies receivers and
	/// hides this object, but returns before sounds and shard setup.
	/// </summary>
	private bool isAlreadyBroken;

    public bool shatterEdges;
	
	public bool windSoundOnBreak;
	
	public AudioSource windSound;

	/// <summary>
	/// Queued from outside and consumed once in FixedUpdate; a second collision queued before that
	/// step replaces the first.
	/// </summary>
	public Collision collisionToHandleOnFixedUpdate;
    public GlassShatterEventReceiver[] shatterEventReceiverList;

	public Material InteriorMaterial;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake ()
	{
		if (brokenGlassInstance != null)
		{
			brokenGlassInstance.SetActive(false);
			
			// Break deactivates this object, so a shard hierarchy still parented here would stay
			// hidden until InitRadialScattering moves it.
			if(UnParentOnAwake) {
				brokenGlassInstance.transform.parent = Folders.Debris;
			}
		}
		
		SetupShatteredInstance ();

        gameObject.AddComponent<LanridorThis>();
    }
	
	void FixedUpdate(){
		if(collisionToHandleOnFixedUpdate!=null){
			HandleCollision(collisionToHandleOnFixedUpdate);
			collisionToHandleOnFixedUpdate = null;
		}
	}

	/// <summary>
	/// Breaks the BreakGlass on the other object, not this one, and pushes its shards along the
	/// negated relative velocity.
	/// </summary>
	void HandleCollision(Collision col) {
		if (col.collider == null) return;
		// object with the script which hit it
		BreakGlass hit = col.gameObject.GetComponent<BreakGlass>();
		if(hit != null) {
			Vector3 relVel = col.relativeVelocity * -1;
			
			// Any nonzero speed below 8 is raised to exactly 8 in the same direction, e.g. (0, 0,
			// -2) becomes (0, 0, -8); only a zero vector stays below 1, and then the direction of
			// this object's Rigidbody velocity is used instead.
			if(relVel.magnitude < 8.0f){
				relVel = relVel.normalized * 8.0f;
				if(relVel.magnitude < 1.0f) {
					if(GetComponent<Rigidbody>() != null) {
						relVel = GetComponent<Rigidbody>().velocity.normalized * 8.0f;
					}
				} else {
				}
			}
			
			//if big enough velocity to break object
			if(relVel.magnitude > 1.0) {
				hit.Break();
				hit.InitRadialScattering(col.contacts[0].point, relVel);
			}
			else {
				Debug.Log("tried breaking glass with low break velocity: " + relVel + ". aborted");
			}
		}
	}
	
	void SetupShatteredInstance ()
	{
		if (brokenGlassInstance != null)
		{
			// Activate the broken glass instance so the script can setup children properties
			// Once the properties have been setup, deactivate it again
			
			brokenGlassInstance.SetActive (true);
			// A shard hierarchy not parented here takes this object's world scale, so the shards
			// match the visible size.
			if (brokenGlassInstance.transform.parent != transform)
				brokenGlassInstance.transform.localScale = transform.lossyScale;
			
			if (shardMaterial == null)
			{
				// Defaults the shard material to this object's own shared material, so the shards
				// look like the intact glass.
				shardMaterial = gameObject.GetComponent<Renderer>().sharedMaterial;
			}
			
			for (int i = 0; i < brokenGlassInstance.transform.childCount; i++)
			{
				SetupShard (brokenGlassInstance.transform.GetChild (i), i);
			}
			
			brokenGlassInstance.SetActive (false);
		}
	}
	
	// what happens when the object breaks
	public void Break (){
		
		// Receivers are notified and the object is hidden before any other check, so this happens
		// even when shattering is switched off or the glass is already broken.
		foreach (GlassShatterEventReceiver receiver in this.shatterEventReceiverList)
		{
		    receiver.receiveGlassShatterEvent();
		}
	    
	    this.gameObject.SetActive(false);

	    if(!MainDebug.isShatteringActive)
			return;

		if (isAlreadyBroken) return;
		if(GetComponent<NavMeshObstacle>()) {
			Destroy(GetComponent<NavMeshObstacle>());
		}

	    AudioManager audio = AudioManager.Instance;
	    AudioMixerGroup env = AudioManager.Instance.mixerSfxEnvironment;
        audio.PlayClip(AudioManager.AudioClips["Sounds/Source/glass_break"], transform.position, 1.0f, env);

        if (windSoundOnBreak)
	    {
	        // A scene object with this exact name takes priority; windSound is only used when none
	        // is found.
	        GameObject windNoise = GameObject.Find("ATM: Wind Noise");
	        if (windNoise != null)
	        {
	            AudioSource nativeSource = windNoise.GetComponent<AudioSource>();
	            if (!nativeSource.isPlaying)
	            {
	                nativeSource.Play();
	            }
	        }
	        else 
	        {
	            if (windSound != null)
	            {
	                if (!windSound.isPlaying)
	                {
	                    windSound.Play();
	                }
	            }
	        }
	    }
	    
		if (brokenGlassInstance != null)
		{
			brokenGlassInstance.SetActive (true);
			
			// Set Shattered Instance to this position and rotation
			brokenGlassInstance.transform.position = gameObject.transform.position;
			brokenGlassInstance.transform.rotation = gameObject.transform.rotation;
			
			// Apply Shard Properties To All Shards
			for (int i = 0; i < brokenGlassInstance.transform.childCount; i++)
			{
				Transform T = brokenGlassInstance.transform.GetChild (i);
				
				BoxCollider c = T.GetComponent<Collider>() as BoxCollider;
				Renderer ren = T.gameObject.GetComponent<Renderer>();

				// Sets _BlikPower to 1 on each shard's own material instance.
				ren.material.SetFloat ("_BlikPower", 1);
			}
			
			// Integer division gives one particle effect per ten shards, on randomly picked
			// children: 25 shards give 2 effects, possibly on the same shard, and fewer than 10
			// shards give none.
			for(int i = 0; i < brokenGlassInstance.transform.childCount/10; i++) {
				Transform t = brokenGlassInstance.transform.GetChild(Random.Range(0, brokenGlassInstance.transform.childCount));
				AddParticlesToShard(t);
			}

            GameObject.FindWithTag("Player").GetComponent<PlayerActions>().ShakeGlowReaction(gameObject.transform.position, 100, 0, 1);

		    brokenGlassInstance.AddComponent<DestroyIfNoChilds>();
		}
		this.isAlreadyBroken = true;
	}
	
	/// <summary>
	/// Creates the shattered instance.
	/// </summary>
	public void CreateShatteredInstance()
	{
		// DestroyImmediate, unlike Destroy, removes the old hierarchy at once, so the
		// GetComponentInChildren check below no longer finds its BreakGlassAfter.
		if (brokenGlassInstance!=null)
		{
			DestroyImmediate(brokenGlassInstance);
		}

		// A new hierarchy is only built when no BreakGlassAfter remains anywhere in this object's
		// children.
		if( gameObject.GetComponentInChildren<BreakGlassAfter>() == null ) {
			GameObject shatInstance = new GameObject();
			
			shatInstance.name = "Shattered Instance";
			shatInstance.transform.parent = this.transform;
			
			shatInstance.transform.localPosition = new Vector3(0f,0f,0f);
			shatInstance.transform.localRotation = Quaternion.identity;
			shatInstance.transform.localScale = new Vector3 (1, 1, 1);
			
			brokenGlassInstance = shatInstance;
			
			shatInstance.AddComponent<BreakGlassAfter>();
			
			FracturedObject fracObj = shatInstance.AddComponent<FracturedObject>();
			fracObj.GenerateChunkConnectionInfo = true;
			fracObj.ShowChunkColoredRandomly = true;
			fracObj.SaveMeshDataToAsset = true;
			
            if (gameObject.GetComponent<Renderer>() != null && gameObject.GetComponent<Renderer>().sharedMaterial != null)
            {
				fracObj.SplitMaterial = GlobalShaderValueControl.Instance.GlassInsideMaterial;
			}

            // The asset path is built from this object's name, so two breakable objects with the
            // same name share one asset file.
            fracObj.MeshAssetDataFile = "Assets/_PROCEDURAL/" + gameObject.name + ".asset";
			fracObj.SourceObject = gameObject;
			fracObj.AlwaysComputeColliders = false;
			fracObj.enabled = false;
		}
	}

	/// <summary>
	/// Gives every shard a random impulse of up to 0.1 per axis and a random torque impulse of up
	/// to 3 per axis; each shard needs a Rigidbody.
	/// </summary>
	public void RandomShatter(){
		foreach (Transform t in brokenGlassInstance.transform)
		{
			float a = 0.1f;
			t.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-a, a), Random.Range(-a, a), Random.Range(-a, a)), ForceMode.Impulse);
			a = 3.0f;
			t.GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(-a, a), Random.Range(-a, a), Random.Range(-a, a)), ForceMode.Impulse);
		}
	}
	
	public void InitRadialScattering(Vector3 point, Vector3 velocity){
        if (!MainDebug.isShatteringActive)
            return;
		// When Awake kept the hierarchy parented here, it is moved to Folders.Debris now, so it
		// stays visible while this object is hidden.
		if(!UnParentOnAwake && brokenGlassInstance != null) {
			brokenGlassInstance.transform.parent = Folders.Debris;
		} 
		
		if (brokenGlassInstance != null){
            brokenGlassInstance.GetComponent<BreakGlassAfter>().InitRadialScattering(point, velocity);
            // shatterEdges is copied after the init call, so the Update run inside that call still
            // reads the previous value.
            brokenGlassInstance.GetComponent<BreakGlassAfter>().shatterEdges = this.shatterEdges;   
		}
	   StunInDirection(point, velocity);
	}
	
	public void InitPlanarScattering(Vector3 point, Vector3 normal, Vector3 direction, Vector3 forward) {
        if (!MainDebug.isShatteringActive)
        {
            return;
        }
            
        if (brokenGlassInstance != null) {
			brokenGlassInstance.GetComponent<BreakGlassAfter>().InitPlanarScattering(point, normal, direction, forward);
            brokenGlassInstance.GetComponent<BreakGlassAfter>().shatterEdges = this.shatterEdges;
            
		}
		StunInDirection(point, direction);
	}
	
	public void ImmediateBreak(Vector3 point){
        if (!MainDebug.isShatteringActive)
            return;
        if (isAlreadyBroken) return;
		ExplosionBreak(point, 0.1f);
		// Zeroes the BreakGlassAfter timers, so at its next Update it ends its scattering phase,
		// turns on gravity and removes itself; this needs brokenGlassInstance to be set.
		brokenGlassInstance.GetComponent<BreakGlassAfter>().SetImmediate();
        brokenGlassInstance.GetComponent<BreakGlassAfter>().shatterEdges = this.shatterEdges;   
		this.isAlreadyBroken = true;
	}
	
	void StunInDirection(Vector3 point, Vector3 dir, float radius = 1.0f){
		
		// The sphere sits one radius ahead of the impact along dir: point (0,0,0), dir (0,0,5) and
		// radius 1 test a unit sphere at (0,0,1); a zero dir centres it on the point.
		Collider[] stunCols = Physics.OverlapSphere(point + dir.normalized*radius, radius);
		List<BriraroAiBody> alreadyStunned = new List<BriraroAiBody>();
		for(int i = 0; i < stunCols.Length; i++){
			BriraroAiBodyPart hit = stunCols[i].gameObject.GetComponent<BriraroAiBodyPart>();
			if(hit!=null){
				// A body hit through several of its parts is stunned only once.
				if(alreadyStunned.Contains(hit.GetBody())){
					continue;
				}
					
				hit.GetBody().Stun(dir);
				alreadyStunned.Add(hit.GetBody());
			}
		}
	}
	
	/// <summary>
	/// Explosions the break.
	/// </summary>
	/// <param name="explosionPoint">Explosion point.</param>
	/// <param name="velocityMultiplier">Velocity multiplier.</param>
	public void ExplosionBreak(Vector3 explosionPoint, float velocityMultiplier = 1){
	}
	
	// a method that sets up a shard
	private void SetupShard (Transform t, int index)
	{
		// Add rigidbody if t has none
		Rigidbody rigidbody = t.GetComponent<Rigidbody> ();
		
		if (rigidbody == null)
		{
			rigidbody = t.gameObject.AddComponent<Rigidbody> ();
		}
		
		// Set collider layer
		t.gameObject.layer = LayerMask.NameToLayer ("Debris");
		
		// setup shard rigidbody properties
		rigidbody.useGravity = false;
		// Shards start with gravity off (set above) until BreakGlassAfter turns it on; mass, drag
		// and angular drag come from the serialized fields.
		rigidbody.mass = shardMass;
		rigidbody.drag = shardDrag;
		rigidbody.angularDrag = shardAngularDrag;
		rigidbody.solverIterationCount = 1;
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

		if(t.gameObject.GetComponent<LanridorThis>() == null) {
			t.gameObject.AddComponent<LanridorThis>();
		}
		
		// disable shadow casting and recieving

		Renderer r = t.gameObject.GetComponent<Renderer>();
		r.receiveShadows = false;
		r.castShadows = false;
		
		BoxCollider c = t.gameObject.GetComponent<Collider>() as BoxCollider;
		if (c == null)
			c = (BoxCollider)t.gameObject.AddComponent<BoxCollider>();
		
		if (c != null) {
            Vector3 localScale = t.localScale;
            // Thickens the shard along its thinnest collider axis by 20 to 40 percent and
            // stretches the collider 4 to 8 times along that axis: collider size (0.2, 0.01, 0.3)
            // picks y, which ends between 0.04 and 0.08.
            localScale[this.GetSmallestDimension(c)]*= UnityEngine.Random.Range(1.2f, 1.4f);
            t.localScale = localScale;
            Vector3 colliderSize = c.size;
            colliderSize[this.GetSmallestDimension(c)]*= UnityEngine.Random.Range(4f, 8f);
            c.size =  colliderSize;
		}
		
		if(shardMaterial) {
			r.material = shardMaterial;
		}
		
		// setup lifetime animation
		if (t.gameObject.GetComponent<AnimHDRPhase>() == null)
		{
			// Added only when missing, so running setup again does not stack animations; the
			// component destroys the shard when its animation ends.
			AnimHDRPhase anim = AnimHDRPhase.AddAnimHDRPhaseComponent(t.gameObject, 0f, 5.5f, 1f, null);
			anim.DestroyOnAnimEnd = true;
		}
		
	}


    private int GetSmallestDimension(BoxCollider c)
    {
        // Ties fall through to the later axis: (1, 1, 2) gives 1 and (1, 1, 1) gives 2.
        if (c.size.x < c.size.y)
        {
            if (c.size.x < c.size.z)
            {
                smallestDimension = 0;
                return 0;
            }
        }
        if (c.size.y < c.size.z)
        {
            smallestDimension = 1;
            return 1;
        }
        smallestDimension = 2;
        return 2;
    }
    public Vector3 GetSmallestDimensionNormal()
    {
        if (smallestDimension == 0)
        {
            return transform.right;
        }
        else if (smallestDimension == 1)
        {
            return transform.up;
        }
        else
        {
            return transform.forward;
        }
    }

    private void AddParticlesToShard(Transform t){
		Quaternion rot = Quaternion.FromToRotation(Vector3.down, UnityEngine.Random.insideUnitSphere);
		
		particlesPrefab = StaticParticles.CURRENT.GlassShatterParticles;
		
		if(particlesPrefab != null) {
			GameObject particles = Instantiate(particlesPrefab, t.gameObject.transform.position, rot) as GameObject;
			
			if(particles != null) {
				particles.transform.parent = t.gameObject.transform;
				
				BoxCollider c = t.gameObject.GetComponent<Collider>() as BoxCollider;
				
				if(c != null)	{
					// Centres the effect on the collider centre, in the shard's local space, and
					// removes it after 10 seconds.
					particles.transform.localPosition = c.center;
				}
				Destroy(particles, 10.0f);
			}
		}
	}
}
