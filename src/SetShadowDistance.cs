/*
 * Configures the attached light at start. It is turned off under prototype vision. Otherwise it
 * follows quality settings, with the shadow distance set to the quality factor times
 * ShadowDistance; a factor of 0.5 gives 30.
 */
using Assets.Scripts;
using UnityEngine;

public class SetShadowDistance : MonoBehaviour {
	public Light BackupLight;
	public float ShadowDistance = 60f;

	void Start () {
        if(GameplayModifiers.CURRENT.PrototypeVision)
	    {
	        GetComponent<Light>().enabled = false;
            return;
	    }

	    var directionalLightsQuality = SHGame.Instance.QualityLevel.DirectionalLights;
	    GetComponent<Light>().enabled = directionalLightsQuality.Enabled;
	    QualitySettings.shadowDistance = directionalLightsQuality.ShadowDistanceFactor*ShadowDistance;
	}
}
