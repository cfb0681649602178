// Stand-in for the fracturing plug-in: keeps the fracture settings; no object is ever fractured.
using UnityEngine;

public class FracturedObject : MonoBehaviour
{
	public GameObject SourceObject;
	public Material SplitMaterial;
	public string MeshAssetDataFile;
	public bool GenerateChunkConnectionInfo;
	public bool ShowChunkColoredRandomly;
	public bool SaveMeshDataToAsset;
	public bool AlwaysComputeColliders;
}
