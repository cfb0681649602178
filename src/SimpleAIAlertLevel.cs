/// <summary>
/// Whether a legacy enemy has noticed the player.
/// </summary>
public enum SimpleAIAlertLevel
{
	Unaware,
	Aware
}
