/// <summary>
/// How a legacy enemy crosses an off-mesh link.
/// </summary>
public enum SimpleAIOffMeshLinkType
{
	Custom,
	JumpOver,
	Drop
}
