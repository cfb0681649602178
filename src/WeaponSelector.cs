/// <summary>
/// The weapon BriraroAiIniter hands to a spawned enemy; the Random entries are rolled once into
/// one of the plain weapons.
/// </summary>
public enum WeaponSelector
{
    Civilian,
    Pistol,
    Shotgun,
    MachineGun,
    Melee,
    MeleeWeapon,
    Katana,
    RandomAny,
    RandomAnyAttacker,
    RandomAnyAttackerButMoreMelee,
    RandomGun
}
