/*
 * Turns a character into breakable ragdoll pieces and drives their shatter effects.
 * PrepareShatterObjects fills the bodyPartMeshCutters list that GetBodyPart, HasArmor and the HDR
 * effect read. EnableBodyMeshCutting hands every rigidbody to physics and registers each one that
 * has a collider in the HDR chain. BreakArmor spreads armor removal outward through connected
 * parts with a growing delay. The HDR fade starts only once every registered HDRChainReaction
 * reports ready, and only while not locked. The static helpers split a skinned mesh into triangle
 * groups by vertex color and build standalone meshes from baked vertex data.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class BodyMeshCutter : MonoBehaviour
{
	public AnimationCurve HDRFadeInCurve = new AnimationCurve();
	public AnimationCurve HDRFadeOutCurve = new AnimationCurve();

	public GameObject Particles;

	public Material BaseMaterial;
	public Material ArmorMaterial;

	public float HDRAnimDelayMin;

	public float HDRAnimDelayMax = 0.2f;

	public float JointsBreakProbability = 0.25f;

	public float ExplosionForce = 50f;

	public float MaterialSwapTime = 0.25f;

	public float MaterialSwapTimeOffset = 0.2f;

	[HideInInspector]
	public List<BodyPartMeshCutter> bodyPartMeshCutters = new List<BodyPartMeshCutter>();

	/// <summary>
	/// Components registered by AddHDRChainReaction; the list is cleared once the effect fires.
	/// </summary>
	private List<HDRChainReaction> HDRChain = new List<HDRChainReaction>();

	/// <summary>
	/// Starts true and is set false only after the chain fires, so CheckHDRChainReaction starts the
	/// effect at most once per instance.
	/// </summary>
	private bool triggerHDRChainReaction = true;

	public delegate void OnBodyMeshCutterDestroyDelegate();

	public OnBodyMeshCutterDestroyDelegate OnBodyMeshCutterDestroy;

	public GameObject ShatterParent;

	public GameObject ArmorParent;

	private Biped biped;
	private Animator animator;
	private bool meshCuttingEnabled;
	private ArmorPreset armorPreset;
	/// <summary>
	/// While true, readiness callbacks skip the check; LockHDRChainRection(false) runs the pending
	/// check itself.
	/// </summary>
	private bool HDRChainRectionLock;

	public enum BodyPart
	{
		None = -1,
		Head,
		Torso,
		LeftUpperArm,
		LeftForearm,
		RightUpperArm,
		RightForearm,
		Hips,
		LeftThigh,
		LeftShin,
		RightThigh,
		RightShin
	}

	public List<BodyPartMeshCutter> GetBodyPartMeshCutters()
	{
		return bodyPartMeshCutters;
	}

	public void SetArmorPreset(ArmorPreset preset)
	{
		this.armorPreset = preset;
	}

	private void Start()
	{
		this.biped = GetComponent<Biped>();
		this.animator = GetComponent<Animator>();
	}

	/// <summary>
	/// The old Shatter object is destroyed at once so repeated calls do not stack children. The
	/// list overload of GetComponentsInChildren replaces the list contents, and each cutter is then
	/// bound to this owner through Init.
	/// </summary>
	public void PrepareShatterObjects()
	{
		if (ShatterParent != null)
			DestroyImmediate(ShatterParent);
		
		ShatterParent = new GameObject("Shatter");
		ShatterParent.transform.parent = gameObject.transform;
		ShatterParent.transform.ResetLocalTransform();
		GetComponentsInChildren(bodyPartMeshCutters);
		for (int i = 0; i < bodyPartMeshCutters.Count; ++i)
		{
			BodyPartMeshCutter bodyPartMeshCutter = bodyPartMeshCutters[i];
			bodyPartMeshCutter.Init(this);
		}
	}

	public void Test()
	{
		for (int i = 0; i < bodyPartMeshCutters.Count; ++i)
		{
			BodyPartMeshCutter bodyPartMeshCutter = bodyPartMeshCutters[i];
			bodyPartMeshCutter.Test();
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Adds a cutter to each skinned mesh child that lacks one; updateWhenOffscreen is set only on
	/// those newly equipped objects.
	/// </summary>
	public void AssignBodyParts()
	{
		SkinnedMeshRenderer[] componentsInChildren = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer t in componentsInChildren)
		{
			if (t.gameObject.GetComponent<BodyPartMeshCutter>() == null)
			{
				t.gameObject.AddComponent<BodyPartMeshCutter>();
				t.updateWhenOffscreen = true;
			}
		}
	}

	/// <summary>
	/// The flag makes this run once. Rigidbodies on GunPickup objects are left untouched. All child
	/// colliders are enabled and the animator is switched off so physics alone moves the bones.
	/// </summary>
	public void EnableBodyMeshCutting()
	{
        if (meshCuttingEnabled)
            return;
		
		meshCuttingEnabled = true;
		
		Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();
		foreach (var rb in rigidbodies)
		{
			if (rb.gameObject.GetComponent<GunPickup>() != null)
				continue;
			
			rb.interpolation = RigidbodyInterpolation.None;
			rb.interpolation = RigidbodyInterpolation.Interpolate;
			rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
			rb.isKinematic = false;
			
			if (rb.gameObject.GetComponent<Collider>() != null)
			{
				AddHDRChainReaction(rb.gameObject);
			}
		}
		
		Collider[] colliders = GetComponentsInChildren<Collider>();
		foreach (var c in colliders)
		{
			c.enabled = true;
		}
		
		animator.enabled = false;

		// In Chibi mode the root is halved and the head doubled. Joint anchors are halved to match
		// the smaller skeleton, so an anchor of (0, 0.4, 0) becomes (0, 0.2, 0).
		if (GameplayModifiers.CURRENT.Chibi)
		{
			Transform root = this.transform.FindChildRecursive("root");
			if (root != null)
			{
				root.localScale = Vector3.one * 0.5f;
			}
			
			Transform head = this.transform.FindChildRecursive("ORG-head");
			if (head != null)
			{
				head.localScale = Vector3.one * 2.0f;
			}
			
			CharacterJoint[] joints = GetComponentsInChildren<CharacterJoint>();
			foreach (var j in joints)
			{
				j.connectedAnchor *= 0.5f;
			}
		}
	}

	/// <summary>
	/// Counts only what PrepareShatterObjects or other code put in the list.
	/// </summary>
	public int GetBodyPartsCount()
	{
		return bodyPartMeshCutters.Count<BodyPartMeshCutter>();
	}

	/// <summary>
	/// Linear search that returns the first part with this id, or null when no part matches.
	/// </summary>
	public BodyPartMeshCutter GetBodyPart(BodyPart bodyPartId)
	{
		for (int i = 0; i < bodyPartMeshCutters.Count; ++i)
		{
			BodyPartMeshCutter bodyPartMeshCutter = bodyPartMeshCutters[i];
			if (bodyPartMeshCutter.PartId == bodyPartId)
			{
				return bodyPartMeshCutter;
			}
		}
		return null;
	}

	/// <summary>
	/// Notifies subscribers, if any, when the component is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		if (OnBodyMeshCutterDestroy != null)
			OnBodyMeshCutterDestroy();
	}

	/// <summary>
	/// Returns false for an empty list.
	/// </summary>
	public bool HasArmor()
	{
		for (int i = 0; i < bodyPartMeshCutters.Count; ++i)
		{
			BodyPartMeshCutter bodyPartMeshCutter = bodyPartMeshCutters[i];
			if (bodyPartMeshCutter.IsArmored)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Starts at delay zero with an empty visited list.
	/// </summary>
	public void BreakArmor(BodyPart bodyPartId)
	{		
		List<BodyPart> affectedBodyParts = new List<BodyPart>();
		BreakArmorRecursive(bodyPartId, 0f, affectedBodyParts);
	}
	
	/// <summary>
	/// Depth-first walk over ConnectedBodyParts. Each hop adds MaterialSwapTimeOffset: with the
	/// default 0.2, the start part breaks at 0, its neighbours at 0.2 and theirs at 0.4. Only
	/// armored parts are recorded as visited and continue the spread, so an unarmored part stops it
	/// on that branch.
	/// </summary>
	private void BreakArmorRecursive(BodyPart bodyPartId, float timeOffset, List<BodyPart> bodyParts)
	{
		BodyPartMeshCutter bp = GetBodyPart(bodyPartId);
		
		if (bp == null)
			return;
		
		if (bp.IsArmored)
		{
			bp.RemoveBodyPart(BodyPartMeshCutter.CutMode.BreakArmor, timeOffset: timeOffset);
			bodyParts.Add(bodyPartId);
			
			for (int j = 0; j < bp.ConnectedBodyParts.Count; ++j)
			{
				BodyPart connBpId = bp.ConnectedBodyParts[j];
				if (bodyParts.Contains(connBpId))
					continue;
				
				BreakArmorRecursive(connBpId,  timeOffset + MaterialSwapTimeOffset, bodyParts);
			}
		}
	}

	/// <summary>
	/// Returns null when the mesh has no vertex colors, and reads only submesh 0. Each triangle is
	/// grouped by the color of its first vertex. With shellOnly, triangles whose first vertex has
	/// zero blue are skipped.
	/// </summary>
	public static SubMeshData[] CollectSubmeshesByVertexColor(SkinnedMeshRenderer skinnedMeshRenderer, bool shellOnly = false)
	{
		SubMeshData[] subMeshes = null;
		
		if (skinnedMeshRenderer.sharedMesh.colors32.Length > 0)
	    {
	       	Dictionary<Color32, List<int>> submeshes = new Dictionary<Color32, List<int>>();
	        
			Color32[] vertexColors = skinnedMeshRenderer.sharedMesh.colors32;
	        int[] triangles = skinnedMeshRenderer.sharedMesh.GetTriangles(0);
	        
	        for (int i = 0; i < triangles.Length; i += 3)
			{
				Color32 vCol = vertexColors[triangles[i]];
				bool found = false;
				
				if (shellOnly && vCol.b <= 0)
					continue;
				
				// The triangle joins the first existing key within tolerance, so keys order
				// matters. With red values 100, 108, 115 and then 112 arriving in that order, 108
				// joins 100 and 115 starts a new key. Because 112 is 12 away from 100, it joins
				// 115.
				foreach (KeyValuePair<Color32, List<int>> kvp in submeshes)
				{
					if (CompareColor32(vCol, kvp.Key, 10))
					{
						submeshes[kvp.Key].Add(triangles[i]);
						submeshes[kvp.Key].Add(triangles[i + 1]);
						submeshes[kvp.Key].Add(triangles[i + 2]);
						found = true;
						break;
					}
				}
				
				if (found == false)
				{
					submeshes[vCol] = new List<int>();
					submeshes[vCol].Add(triangles[i]);
					submeshes[vCol].Add(triangles[i + 1]);
					submeshes[vCol].Add(triangles[i + 2]);
				}
			}
	        
	        int counter = 0;
	        subMeshes = new SubMeshData[submeshes.Keys.Count];
	        foreach (KeyValuePair<Color32, List<int>> kvp in submeshes)
			{
				subMeshes[counter] = new SubMeshData();
				subMeshes[counter].Triangles = submeshes[kvp.Key].ToArray();
	            subMeshes[counter].Init();
				counter++;
			}
	    }
		
		return subMeshes;
	}

	/// <summary>
	/// Compares only the red channel and ignores green, blue and alpha; a difference equal to e
	/// still counts as a match.
	/// </summary>
	public static bool CompareColor32(Color32 c1, Color32 c2, int e)
	{
		if (Math.Abs(c1.r - c2.r) > e)	return false;
		
		return true;
	}

	/// <summary>
	/// Holds one group's triangles. Init must run exactly once, because a second run would remap
	/// indices that are already local.
	/// </summary>
	[Serializable]
	public class SubMeshData
	{
		/// <summary>
		/// Mesh-wide vertex indices until Init runs, then indices into VertexIndices.
		/// </summary>
		public int[] Triangles;
		public int[] VertexIndices;
		
		public void Init()
		{
			// Example: Triangles [7,3,9,3,9,12] gives VertexIndices [3,7,9,12] and Triangles
			// [1,0,2,0,2,3]. The lookup is a nested loop, so the cost grows with triangles times
			// vertices.
			VertexIndices = Triangles.Distinct().ToArray();
			Array.Sort(VertexIndices);
			
			for (int i = 0; i < Triangles.Length; ++i)
			{
				for (int j = 0; j < VertexIndices.Length; ++j)
				{
					if (VertexIndices[j] == Triangles[i])
					{
						Triangles[i] = j;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds a mesh for one group by copying each baked array through VertexIndices. The baked
	/// arrays must therefore use the source mesh's vertex order and cover every index, apart from
	/// tangents, which may be empty.
	/// </summary>
	public static Mesh GenerateMesh(SubMeshData submeshData,
	                  				Vector3[] bakedMeshVertices,
	                  				Vector3[] bakedMeshNormals,
		                			Color32[] bakedMeshColors32,
		                  			Color[] bakedMeshColors,
	                  				Vector4[] bakedMeshTangents,
	                  				out Vector3 center,
	                  				bool alignToCenter = true)
	{
		Mesh submesh = new Mesh();
		
		Vector3[] vertices = new Vector3[submeshData.VertexIndices.Length];
		Vector3[] normals = new Vector3[submeshData.VertexIndices.Length];
		Color32[] colors32 = new Color32[submeshData.VertexIndices.Length];
		Color[] colors = new Color[submeshData.VertexIndices.Length];
		
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] = bakedMeshVertices[submeshData.VertexIndices[i]];
		}
		
		for (int i = 0; i < normals.Length; i++)
		{
			normals[i] = bakedMeshNormals[submeshData.VertexIndices[i]];
		}
		
		for (int i = 0; i < colors32.Length; i++)
		{
			colors32[i] = bakedMeshColors32[submeshData.VertexIndices[i]];
		}
		
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = bakedMeshColors[submeshData.VertexIndices[i]];
		}
		
		// Centering runs before assignment so the mesh stores shifted vertices; center returns the
		// offset for placing the piece's object.
		center = alignToCenter ? AlignVerticesToCenter(vertices) : Vector3.zero;
		
		submesh.vertices = vertices;
		submesh.triangles = submeshData.Triangles;
		submesh.normals = normals;
		submesh.colors32 = colors32;
		submesh.colors = colors;
		submesh.name = "EnemyShatter";
		
		// An empty tangent array leaves the mesh without tangents.
		if (bakedMeshTangents.Length > 0)
		{
			Vector4[] tangents = new Vector4[submeshData.VertexIndices.Length];
			for (int i = 0; i < tangents.Length; i++)
			{
				tangents[i] = bakedMeshTangents[submeshData.VertexIndices[i]];
			}
			submesh.tangents = tangents;
		}
		
		return submesh;
	}
	
	// aligns vertices to their geometrical center (en masse)
	// be ware that there might be overlapping vertices
	public static Vector3 AlignVerticesToCenter(Vector3[] vertices)
	{
		// Shifts the array in place to its average point. An empty array divides zero by zero and
		// yields a NaN center.
		Vector3 center = Vector3.zero;
		for (int i = 0; i < vertices.Length; ++i)
			center += vertices[i];
		
		center/= (float)vertices.Length;
		
		for (int i = 0; i < vertices.Length; ++i)
		{
			vertices[i] = vertices[i] - center;
		}
		
		return center;
	}

	/// <summary>
	/// Passed to every HDRChainReaction as its ready callback; calls made while locked are dropped,
	/// not queued.
	/// </summary>
	private void OnHDRChainReady()
	{
		if (!HDRChainRectionLock)
			CheckHDRChainReaction();
	}
	
	/// <summary>
	/// Adds the component to go, initialises it with this owner's ready callback and registers it
	/// for the all-ready check.
	/// </summary>
	public void AddHDRChainReaction(GameObject go,
		                            AnimHDRPhase.OnAnimStop onHDRAnimStop = null,
		                            bool selfdestruction = false)
	{
		HDRChainReaction chainReactionComponent = go.AddComponent<HDRChainReaction>();
		chainReactionComponent.Init(1f, 0.35f, OnHDRChainReady, onHDRAnimStop, selfdestruction);
		HDRChain.Add(chainReactionComponent);
	}

	/// <summary>
	/// Unlocking immediately re-checks, which catches readiness reported during the lock.
	/// </summary>
	public void LockHDRChainRection(bool flag)
	{
		this.HDRChainRectionLock = flag;
		
		if (!this.HDRChainRectionLock)
			CheckHDRChainReaction();
	}

	/// <summary>
	/// An empty chain counts as all ready, so the effect fires on the first check.
	/// </summary>
	private void CheckHDRChainReaction()
	{
		if (triggerHDRChainReaction)
		{
			bool allReady = true;
			for (int i = 0; i < HDRChain.Count; ++i)
			{
				HDRChainReaction hdr = HDRChain[i];
				if (!hdr.IsReady)
				{
					// wait until all others have reported ready, too
					allReady = false;
					break;
				}
			}
			
			if (allReady)
			{
				// Fades every chain object that has a Renderer and every body part whose skinned
				// renderer is still enabled. Each AnimHDRPhase removes itself when its animation
				// ends.
				for (int i = 0; i < HDRChain.Count; ++i)
				{
					HDRChainReaction hdr = HDRChain[i];
					if (hdr != null && hdr.GetComponent<Renderer>() != null)
					{
						AnimHDRPhase p = AnimHDRPhase.AddAnimHDRPhaseComponent(hdr.gameObject, 0f, 1f, 0.25f);
						p.DestroyOnAnimEnd = true;
					}
				}
				
				for (int i = 0; i < bodyPartMeshCutters.Count; ++i)
				{
					BodyPartMeshCutter bodyPart = bodyPartMeshCutters[i];
					if (bodyPart != null && bodyPart.GetComponent<SkinnedMeshRenderer>().enabled)
					{
						AnimHDRPhase p = AnimHDRPhase.AddAnimHDRPhaseComponent(bodyPart.gameObject, 0f, 1f, 0.25f);
						p.DestroyOnAnimEnd = true;
					}
				}
				
				// Disables further triggering and drops the registrations so later callbacks do
				// nothing.
				this.triggerHDRChainReaction = false;
				HDRChain.Clear();
			}
		}
	}

	/// <summary>
	/// True once the chain has fired.
	/// </summary>
	public bool HDRChainReactionTriggered()
	{
		return !triggerHDRChainReaction;
	}
}
