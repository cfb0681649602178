/// <summary>
/// The legacy enemy chosen in the scene; the Random values pick one of the others at start.
/// </summary>
public enum SimpleAIEnemyTypeSelection
{
	Civilian,
	GunmanPistol,
	GunmanShotgun,
	GunmanMachinegun,
	Melee,
	RandomAny,
	RandomGunman,
	RandomGunmanMelee
}
