/// <summary>
/// Whether a legacy enemy is in the middle of a dash.
/// </summary>
public enum SimpleAISpecialMoveStatus
{
	Normal,
	Dashing
}
