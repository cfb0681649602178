/*
 * Shows the weapon-throw tutorial once the player keeps holding an empty gun. NoAmmo is reset to 9
 * whenever the hands are empty or hold a takedown. It drops by one each frame a Gun has ammoCount
 * below zero.
 */
using UnityEngine;

public class PistolTutorialScript : MonoBehaviour {
	public bool HadWeapon = false;
	public bool Displayed = false;

	public int NoAmmo = 9;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		var weapon = HandManager.THIS.weapon;

		if (weapon == null || weapon is TakedownWeapon)
		{
			NoAmmo = 9;
		}

		if (weapon != null && !(weapon is TakedownWeapon) )
		{
			HadWeapon = true;
			var gun = weapon as Gun;
			if (gun != null && gun.ammoCount < 0)
			{
				NoAmmo--;
			}
		}

		// Starting at 9, ten such frames in a row bring NoAmmo to -1. Displayed limits the message
		// to one request.
		if (HadWeapon && NoAmmo < 0 && !Displayed)
		{
			TutorialManager.CURRENT.RequestTutorialMessage("THROW_TUTORIAL_INPUT", "weaponthrow", 0f, 0f);
			Displayed = true;
		}
	}
}
