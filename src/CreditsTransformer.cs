/*
 * Spins its transform about axis at angle per second of unscaled time.
 */
using UnityEngine;

public class CreditsTransformer: MonoBehaviour{
	public Vector3 axis = Vector3.zero;
	public float angle = 0;

	void Start(){
	}
	void Update () {
		transform.RotateAround (axis, angle * Time.unscaledDeltaTime);
	}
}
