/*
 * Spins the transform by Amount degrees per second around each axis, using smoothed frame time.
 */
using UnityEngine;

public class RotateTransformBehaviour : MonoBehaviour {

	public Vector3 Amount = Vector3.up;

	void Update() {
		transform.Rotate(Amount * Time.smoothDeltaTime);
	}
}
