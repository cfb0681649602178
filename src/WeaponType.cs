/// <summary>
/// The kinds of enemy gun; each has its own WeaponSocket on the enemy's body.
/// </summary>
public enum WeaponType
{
    Pistol,
    Machinegun,
    Shotgun
}
