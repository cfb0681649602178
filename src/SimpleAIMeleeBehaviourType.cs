/// <summary>
/// The plan of an unarmed legacy enemy, settled once it is aware.
/// </summary>
public enum SimpleAIMeleeBehaviourType
{
	Undetermined,
	RunToPlayer,
	GrabWeapon
}
