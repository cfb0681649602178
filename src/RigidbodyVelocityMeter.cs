/*
 * Tracks chain link speed and shatters a link when a bullet hits it. Each instance raises the
 * shared MaxVelocity to its own point speed in Update, and LateUpdate zeroes it, so the value
 * holds the frame's fastest link only between those phases. On a Bullets-layer hit with a
 * shattered replacement set, it flags the chain broken, releases and scatters the pieces and plays
 * the shatter sound. It then destroys this link and any assigned force field.
 */
using UnityEngine;

public class RigidbodyVelocityMeter : MonoBehaviour 
{

	private Rigidbody rb;
	public static float MaxVelocity = 0;
	public GameObject ShatteredInstance;
	public AudioClip ShatterSoundClip;
	public GameObject ForceField;

	void Start()
	{
		rb = GetComponent<Rigidbody>();
		rb.solverIterationCount = 14;

		if(ShatterSoundClip == null){
			ShatterSoundClip = AudioManager.AudioClips["Sounds/shatterable_shatter"];
		}


	}

	void Update()
	{
		if(rb.GetPointVelocity(transform.position).magnitude > MaxVelocity)
		{
			MaxVelocity = rb.GetPointVelocity(transform.position).magnitude;
		}
	}

	void LateUpdate()
	{
		MaxVelocity = 0;
	}

	void OnCollisionEnter(Collision info) 
	{	
		if(info.gameObject.layer == LayerMask.NameToLayer("Bullets"))
		{
			Vector3 pos = transform.position;
			
			if (ShatteredInstance != null)
			{

				FindObjectOfType<DogChainFlowControl>().ChainBroken = true;
				
				ShatteredInstance.SetActive(true);
				ShatteredInstance.transform.parent = Folders.Debris;
				
				// Each piece gets a tenth of this link's velocity, is made light with no angular
				// drag, and receives a small explosion impulse from the link's position plus a
				// random nudge.
				for (int i = 0; i < ShatteredInstance.GetComponentsInChildren<Rigidbody>().Length; i++)
				{
					Rigidbody rb = ShatteredInstance.GetComponentsInChildren<Rigidbody>()[i];
					rb.velocity = (GetComponent<Rigidbody>().velocity / 10f);
					
					rb.mass = 0.15f;
					rb.angularDrag = 0;
					rb.interpolation = RigidbodyInterpolation.Interpolate;
					
					rb.AddExplosionForce(0.5f * UnityEngine.Random.Range(1, 2), pos, 1, 0, ForceMode.Impulse);
					rb.AddForce(UnityEngine.Random.insideUnitSphere * 0.1f, ForceMode.Impulse);
					
					AnimHDRPhase.AddAnimHDRPhaseComponent(rb.gameObject, 0f, 2f, 0.125f);
				}
				
				AudioManager.Instance.PlayClip(ShatterSoundClip, transform.position, 1f, AudioManager.Instance.mixerSfxEnvironment, 128, false, false, true);
			}
			
			Destroy(this.gameObject, 0); 
			
			if(ForceField != null) 
			{	
				Destroy(ForceField); 
			}
		}
	}
}
