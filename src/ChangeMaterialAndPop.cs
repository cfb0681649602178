/*
 * Makes an object vanish after a randomized delay. When scaled time passes timeToPop or unscaled
 * time passes realTimeToPop, it swaps every child renderer to the shared glitch material and
 * optionally plays a sound. It then shrinks the object each frame until it is destroyed or
 * deactivated. OnEnable restores the first-seen delays and adds fresh jitter, so the component can
 * be reused after deactivation.
 */
using System;
using UnityEngine;

public class ChangeMaterialAndPop : MonoBehaviour
{

	public float realTimeToPop = 1;
	public float timeToPop = 0.2f;

	public bool destroy = true;
    public bool playSound = true;
    public GameObject popSound;

    /// <summary>
    /// Delays as first seen in OnEnable, before any jitter; later enables start again from these.
    /// </summary>
    float originalRealTimeToPop = 1;
	float originalTimeToPop = 1;
	bool inited = false;

	void Start()
	{
		// Start runs after the first OnEnable, so on first use realTimeToPop gets both jitters.
		// Example: 1 becomes 1.5 in OnEnable, then up to 1.8 here.
		realTimeToPop += UnityEngine.Random.Range(0, realTimeToPop / 5);
	}

	float time=0;
	float unscaledTime = 0;

	float poppingTime = 0;
	bool isPopping = false;
	float poppingDuration = 0.04f;

	float scale=1;

	void OnEnable()
	{
		if (!inited) {
			originalTimeToPop = timeToPop;
			originalRealTimeToPop = realTimeToPop;
			inited = true;
		} else {
			this.timeToPop = this.originalTimeToPop;
			this.realTimeToPop = this.originalRealTimeToPop;
		}
			
		this.gameObject.isStatic = false;

		isPopping = false;	
		poppingDuration = 0.04f;
		unscaledTime = 0;
		scale = 1;
		time = 0;	
		// Adds 0 to 1 s to each delay, so instances enabled together pop at different moments.
		this.timeToPop += UnityEngine.Random.Range(0, 1f);
		realTimeToPop += UnityEngine.Random.Range(0, 1f);
	}

	// Update is called once per frame
	void Update()
	{
		time += Time.deltaTime;
		unscaledTime += Time.unscaledDeltaTime;

		// Whichever clock runs out first starts the pop.
		if (time>timeToPop || unscaledTime > this.realTimeToPop) {

			// The first frame past the delay only swaps materials; shrinking starts on the next
			// frame.
			if (!isPopping) { // change material

				isPopping = true;

                var rs = this.gameObject.GetComponentsInChildren<Renderer>();
				for (int i = 0; i < rs.Length; i++) {
					rs [i].material = StaticParticles.CURRENT.GlitchDisappearMaterial;
				}
                this.gameObject.isStatic = true;

                if (playSound && popSound != null)
                {
                    popSound.GetComponent<AudioSource>().outputAudioMixerGroup = AudioManager.Instance.mixerSfxUnscaledEnvironment;
                    AudioManager.Instance.PlaySound(popSound, gameObject.transform.position, 0, 128);                    
                }

            
            }
			else // make scale down
			{
				// Shrinks by 10 per second of scaled time, so a scale of 1 reaches 0 in about 0.1
				// s.
				scale -= 10 * Time.deltaTime;
				transform.localScale = new Vector3(scale, scale, scale);
								
				if (scale < 0 || time > this.realTimeToPop+this.poppingDuration) {
					transform.localScale = new Vector3(0, 0, 0);
					if (destroy) { 
						Destroy (this.gameObject);
					}
					else {
						StartDeactivation();

					}
				}
			}
		}
	}

	public void StartDeactivation() {

		// Invoke with zero delay runs OnDeactivate later instead of inside this Update.
		Invoke("OnDeactivate", 0);

	}

	/// <summary>
	/// Deactivates first, then stops, rewinds, clears and hides each child particle system so it
	/// starts clean on the next activation.
	/// </summary>
	void OnDeactivate() {
		gameObject.SetActive(false);
		foreach (Transform child in this.transform)
		{
			if (child.GetComponent<ParticleSystem>() != null)
			{
				child.GetComponent<ParticleSystem>().Stop();
				child.GetComponent<ParticleSystem>().time = 0;
				child.GetComponent<ParticleSystem>().Clear(true);
				child.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
			}
		}      
		
	}
}
