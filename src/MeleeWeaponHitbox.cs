using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Linq;

/// <summary>
/// This sits on a child of the melee weapon and forwards its physics contacts to the weapon.
/// </summary>
public class MeleeWeaponHitbox : MonoBehaviour {

	public MeleeWeapon		weapon;

	private void Awake() {
		// This needs a MeleeWeapon on the direct parent. Without one, weapon is null and every
		// collision will throw.
		weapon = transform.parent.GetComponent<MeleeWeapon>();
	}

	/// <summary>
	/// This fires on enter, so it runs when the blade first touches the object, while contact
	/// points are still available.
	/// </summary>
	private void OnCollisionEnter(Collision col) {
		weapon.Hit(col);
		if (weapon.breakGlass && col.gameObject.GetComponent<BreakGlass>() != null) {
			if (col.contacts.Count() > 0) {
				// Which side of the glass the blade is on decides the sign, which flips the
				// scatter direction along the right axis of the glass.
				float sign = -1.0f;

				Vector3 glassPos = transform.position - col.transform.position;
				Vector3 glassRight = col.transform.right;
				if(Vector3.Dot(glassPos,glassRight) < 0) {
					sign = -sign;
				}

				weapon.BreakGlass(col, -transform.right, -transform.up, col.gameObject.transform.right * sign);
			}
		}
	}
}
