/*
 * Drives three shader phase values on this object's particle renderer material every frame from
 * unscaled time, stepping each through 25 values at a different rate so the three channels change
 * out of step.
 */
using UnityEngine;

public class DogParticlesScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float phase1 = 1;
        float phase2 = 1;
        float phase3 = 1;

        // Floor(t*rate) % 25 gives an integer 0 to 24, so each phase runs 0 to 2.4 in 0.1 steps;
        // at t = 1.0, 502 % 25 = 2 gives 0.2.
        phase1 = 0.1f * (Mathf.Floor(Time.unscaledTime * 502) % 25);
        phase2 = 0.1f * (Mathf.Floor(Time.unscaledTime * 102) % 25);
        phase3 = 0.1f * (Mathf.Floor(Time.unscaledTime * 802) % 25);

        GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetFloat("_Phase1", phase1);
        GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetFloat("_Phase2", phase2);
        GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetFloat("_Phase3", phase3);

    }
}
