/// <summary>
/// What a legacy enemy does once aware: flee, shoot or fight hand to hand.
/// </summary>
public enum SimpleAIBehaviourType
{
	Civilian,
	Gunman,
	Melee
}
