/// <summary>
/// The enemy gun components that EnemyGunLookup.GetGun can fetch from a wielder.
/// </summary>
public enum EnemyGunType
{
    Pistol,
    Shotgun,
    MachineGun
}
