/*
 * A gun-style editing tool for a grid of ProBuilder cubes. Each Update raycasts up to 5 units
 * along the crosshair, stores the hit object and face in currentSelection, and redraws a highlight
 * of that face. Attack reads the modifier keys to add a cube beside the face, remove the selected
 * cube, or bend it and a neighbour one row up or down into a slope. Grid positions come from
 * Hotcraft.current, and the face normal, reduced to a per-axis sign, picks the neighbouring cell.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using ProBuilder2.Common;
using ProBuilder2.MeshOperations;

/// <summary>
/// Plain mutable integer triple; here it carries per-axis grid offsets of -1, 0 or 1.
/// </summary>
public class intVector3 
{
	public int x;
	public int y;
	public int z;

	public intVector3( int x, int y, int z )
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}

public class EditorGun : Weapon 
{
	public Material previewMaterial;
	
	private pb_Selection currentSelection;
	private pb_Selection previousSelection;
	private pb_Object preview;

	protected override void Awake()
	{
		base.Awake();
	}

	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();

		float maxDistance = 5;
		Ray ray = CameraManager.Instance.GetCrosshairRay();
		RaycastHit hit = new RaycastHit();
		Physics.Raycast( ray, out hit, maxDistance  );

		if(hit.collider != null) 
		{
			pb_Object pb = hit.transform.gameObject.GetComponent<pb_Object>();
			if(pb == null) {
				currentSelection = new pb_Selection(null, null);
				return;
			} else {
				currentSelection = new pb_Selection(pb, null);
				Mesh m = pb.msh;
				// triangleIndex counts triangles, so its three corners sit at entries 3*index to
				// 3*index+2 of the flat triangles array; triangle 4 reads entries 12, 13 and 14.
				int[] tri = new int[3]
				{	
					m.triangles[hit.triangleIndex * 3 + 0],
					m.triangles[hit.triangleIndex * 3 + 1],
					m.triangles[hit.triangleIndex * 3 + 2]
				};
									
				// Looks up the face of pb that contains this triangle and writes it straight into
				// the selection.
				pb_Object_Utility.FaceWithTriangle(pb, tri, out currentSelection.face);	
			}
		} else {			
			currentSelection = new pb_Selection(null, null);
		}

		RefreshSelectedFacePreview();
	}

	void RefreshSelectedFacePreview()
	{
		if(currentSelection == null || currentSelection.face == null) {
			if(preview)
				GameObject.Destroy(preview.gameObject);
			return;
		}

		// Works on a copy so the selected object's face is left untouched; ShiftIndicesToZero
		// re-bases its indices for the preview mesh built from only this face's vertices.
		pb_Face face = new pb_Face(currentSelection.face);
		face.ShiftIndicesToZero();

		// vertices get dual indexed by preview.  so in this case, preview.vertices == preview.faces[0].indices
		// but that won't always be the theme, so remember that all changes to vertex positions need to be applied to BOTH
		// the indexed array and the preview.vertices array.
		Vector3[] pos = pb_Object_Utility.VerticesInWorldSpace(currentSelection.pb, currentSelection.face.distinctIndices);
		Vector3 normal = ProBuilder2.Math.pb_Math.Normal(pos);
		// Pushing every vertex 0.01 units out along the face normal keeps the highlight just in
		// front of the real face instead of overlapping it.
		for(int i = 0; i < pos.Length; i++) {
			pos[i] += normal.normalized * .01f;
		}

		// A new preview object is built every frame a face is selected; the previous one is
		// destroyed first so only one exists.
		if(preview)
			GameObject.Destroy(preview.gameObject);
		preview = pb_Object.CreateInstanceWithVerticesFaces(pos, new pb_Face[1]{face});
		preview.SetName("Preview");
		preview.SetFaceMaterial(preview.faces, previewMaterial);
		preview.ToMesh(); preview.Refresh();
	}

	public override void Pickup( GunPickup pickup, bool silent = false ) {
		base.Pickup( pickup, silent );
		Crosshair2D.Instance.SetCrosshairType(CrosshairType.Gun, false);
	}

	public override void Attack( Ray ray, LayerMask mask )
	{
		// Shift is tested first, so holding Shift and Control together removes a cube; with
		// neither key held a cube is added.
		if(Input.GetKey(KeyCode.LeftShift))
			RemoveCube();
		else
		if(Input.GetKey(KeyCode.LeftControl))
			CreateSlope();
		else AddCube();
	}

	void AddCube()
	{
		if(currentSelection != null && currentSelection.pb != null && currentSelection.face != null) {
			HotcraftCube cube = Hotcraft.current.GetCube(currentSelection.pb);
			// Example: a selected cube at grid (2,0,3) with an upward face gives offset (0,1,0),
			// so the new cube goes to (2,1,3).
			intVector3 offset = GetCoordsInFaceDirection();
			Hotcraft.current.AddCube(cube.x + offset.x, cube.y + offset.y, cube.z + offset.z);
		}
		else {
			Hotcraft.current.AddCubeInWorld(transform.position.x, transform.position.y, transform.position.z);
		}
	}

	intVector3 GetCoordsInFaceDirection()
	{
		Vector3 normal = ProBuilder2.Math.pb_Math.Normal( currentSelection.pb.GetVertices(currentSelection.face.distinctIndices) );
		intVector3 offset = new intVector3( 0, 0, 0);
		// Only the sign of each component counts, so a tilted normal such as (0.7,0.7,0) yields
		// the diagonal offset (1,1,0).
		if(normal.x > 0)
			offset.x = 1;
		if(normal.x < 0)
			offset.x = -1;
		if(normal.y > 0)
			offset.y = 1;
		if(normal.y < 0)
			offset.y = -1;
		if(normal.z > 0)
			offset.z = 1;
		if(normal.z < 0)
			offset.z = -1;
		return offset;
	}

	void RemoveCube()
	{
		if(currentSelection != null && currentSelection.pb != null && currentSelection.face != null) {
			HotcraftCube cube = Hotcraft.current.GetCube(currentSelection.pb);
			Hotcraft.current.RemoveCube(cube.x, cube.y, cube.z);
			// Clearing the selection stops the removed cube's object from being used again before
			// the next Update raycasts afresh.
			currentSelection.pb = null;
			currentSelection.face = null;
		}
	}

	void CreateSlope()
	{
		if(currentSelection != null && currentSelection.pb != null && currentSelection.face != null) {
			HotcraftCube cube = Hotcraft.current.GetCube(currentSelection.pb);
			intVector3 offset = GetCoordsInFaceDirection();

			// First tries the cell one step down from the neighbour in the face direction: facing
			// +x from (2,1,0) this is (3,0,0).
			HotcraftCube lowCube = Hotcraft.current.GetCube(cube.x + offset.x, cube.y + offset.y - 1, cube.z + offset.z);

			if(cube != null && lowCube != null && cube.id != lowCube.id)
			{
				// Already sloped cubes are reset first, so the half-cell vertex moves below start
				// from a reset cube.
				if(cube.sloped) cube.Reset();
				if(lowCube.sloped) lowCube.Reset();

				cube.sloped = lowCube.sloped = true;

				pb_Object topCube = cube.cube.GetComponent<pb_Object>();
				pb_Object botCube = lowCube.cube.GetComponent<pb_Object>();

				Vector3 normal = ProBuilder2.Math.pb_Math.Normal( currentSelection.pb.GetVertices(currentSelection.face.distinctIndices) );

				pb_Face topFace = GetFaceWithNormal(topCube, normal);

				// On the selected cube's face along the normal, the top edge drops by half a grid
				// cell; on the lower cube's opposite face, the top edge rises by the same amount.
				// Refresh then rebuilds both meshes.
				pb_Object_Utility.TranslateVertices(topCube, GetTopmostVertexIndices(topCube, topFace), Vector3.down * Hotcraft.current.gridSize * .5f);

				pb_Face botFace = GetFaceWithNormal(botCube, -normal);

				pb_Object_Utility.TranslateVertices(botCube, GetTopmostVertexIndices(botCube, botFace), Vector3.up * Hotcraft.current.gridSize * .5f);

				topCube.Refresh();
				botCube.Refresh();
				
				return;
			} 

			// Otherwise the cell one step up from the neighbour is tried, with lowCube reused for
			// that upper cube. Here the lowest vertices move instead: up on the selected cube and
			// down on the other.
			lowCube = Hotcraft.current.GetCube(cube.x + offset.x, cube.y + offset.y + 1, cube.z + offset.z);

			if(cube != null && lowCube != null && cube.id != lowCube.id)
			{
				if(cube.sloped) cube.Reset();
				if(lowCube.sloped) lowCube.Reset();

				cube.sloped = lowCube.sloped = true;

				pb_Object topCube = cube.cube.GetComponent<pb_Object>();
				pb_Object botCube = lowCube.cube.GetComponent<pb_Object>();

				Vector3 normal = ProBuilder2.Math.pb_Math.Normal( currentSelection.pb.GetVertices(currentSelection.face.distinctIndices) );

				pb_Face topFace = GetFaceWithNormal(topCube, normal);

				pb_Object_Utility.TranslateVertices(topCube, GetLowestVertexIndices(topCube, topFace), Vector3.up * Hotcraft.current.gridSize * .5f);

				pb_Face botFace = GetFaceWithNormal(botCube, -normal);

				pb_Object_Utility.TranslateVertices(botCube, GetLowestVertexIndices(botCube, botFace), Vector3.down * Hotcraft.current.gridSize * .5f);

				topCube.Refresh();
				botCube.Refresh();
			}
		}
	}

	int[] GetTopmostVertexIndices(pb_Object pb, pb_Face face)
	{
		List<Vector3> verts = new List<Vector3>();
		// The sentinel sits far below any expected height, so the first vertex replaces it.
		Vector3 topPos = new Vector3(-1999999f, -1999999f, -1999999f);

		for(int i = 0; i < face.distinctIndices.Length; i++) {
			verts.Add(pb.vertices[face.distinctIndices[i]]);
			
			if(pb.vertices[face.distinctIndices[i]].y > topPos.y) {
				topPos = pb.vertices[face.distinctIndices[i]];
			}
		}

		List<int> idx = new List<int>();
		
		for(int i = 0; i < face.distinctIndices.Length; i++) {
			// Comparing with >= against the maximum keeps every vertex tied for the top, so a quad
			// face returns both of its upper corners.
			if(pb.vertices[face.distinctIndices[i]].y >= topPos.y) {
				idx.Add(face.distinctIndices[i]);
			}
		}
		
		return idx.ToArray();
	}

	int[] GetLowestVertexIndices(pb_Object pb, pb_Face face)
	{
		List<Vector3> verts = new List<Vector3>();
		Vector3 botPos = new Vector3(1999999f, 1999999f, 1999999f);
		
		for(int i = 0; i < face.distinctIndices.Length; i++) {
			verts.Add(pb.vertices[face.distinctIndices[i]]);		
			if(pb.vertices[face.distinctIndices[i]].y < botPos.y) {
				botPos = pb.vertices[face.distinctIndices[i]];
			}
		}

		List<int> idx = new List<int>();

		for(int i = 0; i < face.distinctIndices.Length; i++) {
			if(pb.vertices[face.distinctIndices[i]].y <= botPos.y) 
			{
				idx.Add(face.distinctIndices[i]);
			}
		}

		return idx.ToArray();
	}

	pb_Face GetFaceWithNormal( pb_Object pb, Vector3 normal)
	{
		float maxDif = .01f;

		for(int i = 0; i < pb.faces.Length; i++) 
		{
			Vector3 norm = ProBuilder2.Math.pb_Math.Normal( pb.GetVertices(pb.faces[i]) );
			// Each component must lie within 0.01 of the wanted normal; the first such face wins,
			// and null means no face matched.
			if( Mathf.Abs(norm.x-normal.x) < maxDif && Mathf.Abs(norm.y-normal.y) < maxDif && Mathf.Abs(norm.z-normal.z) < maxDif ) {
				return pb.faces[i];
			}
		}
		return null;
	}

	private class pb_Selection
	{
		public pb_Object pb;
		public pb_Face face;

		public pb_Selection(pb_Object _pb, pb_Face _face)
		{
			pb = _pb;
			face = _face;
		}

		public bool HasObject()
		{
			return pb != null;
		}
		
		public bool IsValid()
		{
			return pb != null && face != null;
		}
		
		public bool Equals(pb_Selection sel)
		{
			if(sel != null && sel.IsValid())
				return pb == sel.pb && face == sel.face;
			else
				return false;
		}

		public void Destroy()
		{
			if(pb != null) {
				GameObject.Destroy(pb.gameObject);
			}
		}
		
		public override string ToString()
		{
			return "pb_Object: " + (pb == null ? "Null" : pb.name) + "\npb_Face: " + (face == null ? "Null" : face.ToString());
		}
	}
}
