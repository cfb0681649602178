/*
 * Machine gun variant that adds nothing and fires exactly like SimpleAIWeaponGun.
 */
using UnityEngine;

public class SimpleAIWeaponMachineGun : SimpleAIWeaponGun {
}
