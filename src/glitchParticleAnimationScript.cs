/*
 * Plays a timed glitch: for two seconds after Start it drives the particle material's _Phase from
 * 0 to 1, and it holds the decal light at 0.5 until three seconds, fades it linearly to 0 by 6.5
 * seconds, then keeps it at 0.
 */
using UnityEngine;

public class glitchParticleAnimationScript: MonoBehaviour {
    private float startTime;
    private float finTime;
    private float lightFadeStart;
    private float lightFadeEnd;
    private float lightIntensity;
    public GameObject decalLight;

    void Start () {
        startTime = Time.time;
        finTime = startTime + 2f;
        lightFadeStart = startTime + 3f;
        lightFadeEnd = startTime + 6.5f;
        lightIntensity = 0.5f;
        this.decalLight.GetComponent<Light>().intensity = lightIntensity;
    }

    void Update () {
        // Material
        if (Time.time <= finTime) {
            var time =  (Time.time - startTime) / (finTime - startTime);
            // After two seconds _Phase is no longer written, so it keeps its last value.
            GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetFloat("_Phase", time);
        }

        // Light
        if (Time.time > lightFadeStart && Time.time <= lightFadeEnd) {
            // Example: 4.75 s after start, (4.75 - 3) / 3.5 = 0.5, so intensity is 0.25.
            this.decalLight.GetComponent<Light>().intensity =  lightIntensity * (1 - (Time.time - lightFadeStart) / (lightFadeEnd - lightFadeStart));
        } else if (Time.time > lightFadeEnd) {
            this.decalLight.GetComponent<Light>().intensity =  0;
        }
    }
    
}
