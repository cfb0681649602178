/*
 * Spawns impact decals on colliding meshes with the Edelweiss decal system. Start instantiates the
 * decals prefab and parents its DS_Decals under this object. It then builds a table that maps each
 * UV rectangle name, minus its last character, to the indices sharing that name. SpawnDecal keeps
 * at most 100 projectors, dropping the oldest first. It then projects a randomly spun decal onto
 * the hit mesh, cuts it and pushes the result to the decal renderers.
 */
using System.Collections.Generic;
using Edelweiss.DecalSystem;
using UnityEngine;

[AddComponentMenu("SUPERHOT/Other/Dynamic Decal System")]
public class DynamicDecals : MonoBehaviour
{
	private const float decalProjectorLimit = 100f;

	private const float decalProjectorOffset = 0.5f;

	private const float cullingAngle = 90f;

	private const float meshOffset = 0.001f;

	private readonly Vector3 decalScale = new Vector3(0.2f, 2f, 0.2f);

	public GameObject decalsPrefab;

	private DS_Decals decals;

	private DecalsMesh decalsMesh;

	private DecalsMeshCutter decalsMeshCutter;

	private int decalIndex;

	private List<DecalProjector> decalProjectors = new List<DecalProjector>();

	private Dictionary<string, List<int>> materialTable = new Dictionary<string, List<int>>();

	private void Start()
	{
		GameObject gameObject = Object.Instantiate(decalsPrefab);
		if (gameObject != null)
		{
			decals = gameObject.GetComponentInChildren<DS_Decals>();
			decals.transform.parent = base.transform;
			decals.transform.localPosition = Vector3.zero;
			decals.transform.localScale = Vector3.one;
		}
		if (decals == null)
		{
			Debug.LogError("The " + base.transform.parent.name + " does not contain a 'DS_Decals' instance!");
		}
		else
		{
			decalsMesh = new DecalsMesh(decals);
			decalsMeshCutter = new DecalsMeshCutter();
		}
		PrepareMaterialTable();
	}

	private void PrepareMaterialTable()
	{
		for (int i = 0; i < decals.uvRectangles.Length; i++)
		{
			// Trimming the last character groups variants: names "Wood1" and "Wood2" at indices 3
			// and 4 both go under "Wood" as [3, 4].
			string text = decals.uvRectangles[i].name.Substring(0, decals.uvRectangles[i].name.Length - 1);
			if (!materialTable.ContainsKey(text))
			{
				List<int> value = new List<int> { i };
				materialTable.Add(text, value);
			}
			else
			{
				materialTable[text].Add(i);
			}
		}
	}

	public void SpawnDecal(string materialName, Collision collision, ContactPoint contact, Vector3 normal)
	{
		// FIFO limit: with 100 projectors stored, index 0 is the oldest and is removed from both
		// the list and the decal mesh.
		if (decalProjectors.Count >= decalProjectorLimit)
		{
			DecalProjector oldestProjector = decalProjectors[0];
			decalProjectors.RemoveAt(0);
			decalsMesh.RemoveProjector(oldestProjector);
		}
		// The origin is set back from the contact point by half of (normal - contact.normal), the
		// same direction the projector faces, before a random spin about its local up axis.
		Vector3 position = contact.point - (normal - contact.normal) * decalProjectorOffset;
		Quaternion rotation = ProjectorRotationUtility.ProjectorRotation(normal - contact.normal, Vector3.up);
		Quaternion quaternion = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
		rotation *= quaternion;
		MeshCollider meshCollider = collision.gameObject.GetComponent<MeshCollider>();
		MeshFilter meshFilter = collision.gameObject.GetComponent<MeshFilter>();
		// The limit check above has already run, so returning here with no collider mesh or filter
		// can still leave one projector fewer. A MeshCollider's shared mesh is preferred over the
		// MeshFilter's.
		if (meshCollider == null && meshFilter == null)
		{
			return;
		}
		Mesh mesh = ((meshCollider != null) ? meshCollider.sharedMesh : meshFilter.sharedMesh);
		if (mesh == null)
		{
			return;
		}
		// Unknown material names fall back to UV rectangle 0. Otherwise, a random index from that
		// material's list is used for both UV indices of the projector.
		decalIndex = (materialTable.ContainsKey(materialName) ? materialTable[materialName][Random.Range(0, materialTable[materialName].Count)] : 0);
		DecalProjector decalProjector = new DecalProjector(position, rotation, decalScale, cullingAngle, meshOffset, decalIndex, decalIndex);
		decalProjectors.Add(decalProjector);
		decalsMesh.AddProjector(decalProjector);
		Matrix4x4 worldToLocalMatrix = collision.gameObject.transform.worldToLocalMatrix;
		Matrix4x4 localToWorldMatrix = collision.gameObject.transform.localToWorldMatrix;
		decalsMesh.Add(mesh, worldToLocalMatrix, localToWorldMatrix);
		decalsMeshCutter.CutDecalsPlanes(decalsMesh);
		decalsMesh.OffsetActiveProjectorVertices();
		decals.UpdateDecalsMeshes(decalsMesh);
	}

	public void Disable()
	{
		decals.DecalsMeshRenderers[0].GetComponent<Renderer>().enabled = false;
	}
}
