/*
 * On Start, if the player holds a HandCuffsWeapon, it throws that, has HandManager pick up
 * takedownWeaponPrefab, and removes this component; otherwise it does nothing.
 */
using UnityEngine;

/// <summary>
/// Creates handcuffs-weapon instead of current weapon of player.
/// </summary>
public class HandCuffsRemover : MonoBehaviour {

    public GameObject takedownWeaponPrefab;

    private void Start()
    {
        if (HandManager.THIS.weapon != null && HandManager.THIS.weapon is HandCuffsWeapon)
        {
            HandManager.THIS.Throw();
            HandManager.THIS.Pickup(null, takedownWeaponPrefab, HandManager.THIS.transform);
            Destroy(this);
        }
    }

    private void Update()
    {
    }
}
