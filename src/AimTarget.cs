/*
 * An aiming target driven by a BriraroAiAnimator, whose muzzle serves as the pivot. Readiness and
 * arm angle both compare the muzzle-to-TargetPosition direction with the muzzle-to-this-object
 * direction.
 */
using UnityEngine;

public class AimTarget : BriraroAiTarget {

	public BriraroAiAnimator Animator;

	public override Transform Pivot {
		get {
			return Animator != null ? Animator.GetMuzzleTransform () : null;
		}
	}

	/// <summary>
	/// Ready only while the target is in sight and those two directions are less than 5 degrees
	/// apart.
	/// </summary>
	public bool IsReady() {
		if (isTargetInSight) {
			Vector3 pointerPosition = (TargetPosition - Pivot.position).normalized;
			Vector3 thisPosition = (transform.position - Pivot.position).normalized;

			return Vector3.Angle(pointerPosition, thisPosition) < 5;
		} else { // aiming idle
			return false;
		}
	}

	protected override void OnTargetPositionCorrect(float angle) {
		if (Animator != null) {
			// Mathf.Sign returns 1 for zero, so a zero angle turns left too.
			if (Mathf.Sign(angle) > 0)
				Animator.TurnLeft ();
			else
				Animator.TurnRight ();
		}
	}

	public float GetAngleBetweenArmAndTarget()
	{
		Vector3 pointerPosition = (TargetPosition - Pivot.position).normalized;
		Vector3 thisPosition = (transform.position - Pivot.position).normalized;
		return Vector3.Angle (pointerPosition, thisPosition);
	}
}
