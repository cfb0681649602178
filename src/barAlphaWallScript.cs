using UnityEngine;

/// <summary>
/// Animates the wall material's phase from unscaled time.
/// </summary>
public class barAlphaWallScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

		// Unscaled time keeps the wall moving at the same rate while game time is slowed; the
		// phase grows 0.006 per second.
		gameObject.GetComponent<Renderer>().material.SetFloat("_Phase", 0.006f * Time.unscaledTime);

	}
}
