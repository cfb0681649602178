/*
 * Extension method that finds the one enemy gun component of the requested type anywhere under a
 * wielder, inactive children included.
 */
using System;
using System.Linq;
using UnityEngine;

public static class EnemyGunLookup
{
    public static EnemyGunBase GetGun(this GameObject wielder, EnemyGunType gunType)
    {
        switch (gunType)
        {
            case EnemyGunType.Pistol:
                // Single throws unless exactly one such gun exists under the wielder.
                return wielder.GetComponentsInChildren<EnemyPistol>(true).Single();
            case EnemyGunType.Shotgun:
                return wielder.GetComponentsInChildren<EnemyShotgun>(true).Single();
            case EnemyGunType.MachineGun:
                return wielder.GetComponentsInChildren<EnemyMachinegun>(true).Single();
            default:
                throw new ArgumentOutOfRangeException("gunType");
        }
    }
}
