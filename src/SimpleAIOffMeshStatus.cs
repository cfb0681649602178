/// <summary>
/// Whether a legacy enemy walks the navmesh or is crossing a link.
/// </summary>
public enum SimpleAIOffMeshStatus
{
	OnMesh,
	OffMesh
}
