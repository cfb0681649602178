using UnityEngine;

/// <summary>
/// Sets the global shadow distance once when the level starts.
/// </summary>
public class OverrideShadowDistance : MonoBehaviour {

	public float newShadowDistance;
	void Start () {
	// QualitySettings is global, so the value stays after this object is gone.
	QualitySettings.shadowDistance = newShadowDistance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
