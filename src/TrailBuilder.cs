/*
 * Builds a polygonal tube mesh that follows a parent transform. Each fragment is a ring of `sides`
 * vertices placed around the parent's position in the parent's orientation, and LinkFragment
 * stitches the newest ring to the previous one with triangles. Vertices, UVs, normals, triangles
 * and centerpoints live in fixed ring buffers whose write cursors wrap, so the oldest fragments
 * are overwritten. The same buffers feed both child meshes, "First Pass" and "Second Pass". Once
 * the parent is gone, a virtual head keeps moving in the shaders until it is far from the last
 * ring, and then the object destroys itself.
 */
using UnityEngine;

public class TrailBuilder : MonoBehaviour {

	[SerializeField]
	protected Transform parent;
	[SerializeField]
	[Range(2f, 10f)]
	protected int sides = 4;
	[SerializeField]
	protected float circumradius = 0.028f;
	[SerializeField]
	protected float sectionLength = 0.02f;
	[SerializeField]
	protected float fragmentLifetime = 0.2f;
	protected float fragmentUpdateDelay = 0.1f;
	
	protected Mesh mesh;
	protected Mesh mesh2;
	protected GameObject trail;
	protected GameObject trail2;
	
	protected Vector3 originalPosition;
	protected Vector3 lastParentPosition;
	protected Vector3 currentParentPosition;
	protected Vector3 lastStretchPosition;
	/// <summary>
	/// Read from the material's _PEnd in Unpin. It caps the fade distance and is the distance at
	/// which a detached trail destroys itself.
	/// </summary>
	protected float shaderFadeEnd;
	
	protected Vector3[] vertices;
	protected int[] triangles;
	protected Vector2[] uvs;
	protected Vector3[] normals;
	protected Vector3[] centerpoints;
	/// <summary>
	/// Write cursors into the ring buffers. Each one wraps to 0 at its buffer's end, and vertIndex
	/// always stays a multiple of sides.
	/// </summary>
	protected short vertIndex;
	protected short triIndex;
	protected short uvIndex;
	protected short normIndex;
	protected short centIndex;
	protected Vector3 tempV3;
	
	/// <summary>
	/// Ring capacity. A 51st fragment overwrites the first one.
	/// </summary>
	protected int MAX_FRAGMENTS = 50;
	
	protected virtual void Awake() {
		mesh = new Mesh();
		mesh2 = new Mesh();
		trail = transform.Find("First Pass").gameObject;
		trail2 = transform.Find("Second Pass").gameObject;
		transform.Find("First Pass").GetComponent<MeshFilter>().mesh = mesh;
		transform.Find("Second Pass").GetComponent<MeshFilter>().mesh = mesh2;
		// Tables are sized from the value of sides at this point, and again if ChangeSettings
		// changes it. With 4 sides and 50 fragments that is 200 vertices and 4*6*49 = 1176
		// triangle indices.
		CreateTables();
		tempV3 = Vector3.zero;
		// Captured before Unpin moves the transform to the origin. UpdateFragments measures the
		// fade distance from this point.
		originalPosition = base.transform.position;
	}

	protected void Start() {
		this.Unpin();
		this.CreateFragment();
		// LinkFragment reads back 2*sides vertices, so two rings must exist before the first link.
		this.CreateFragment();
		this.LinkFragment();
		this.RebuildMesh();
	}

	protected virtual void Update() {
		if (this.parent != null) {
			// lastParentPosition holds the previous frame's position, so this compares one frame's
			// movement with sectionLength. Smaller moves drag the newest ring instead of adding a
			// ring.
			float distanceFromLast = Vector3.Distance(this.parent.position, this.lastParentPosition);
			if (distanceFromLast > this.sectionLength) {
				this.CreateFragment();
				this.LinkFragment();
			} else {
				this.StretchLastFragment();
			}
		}
		this.UpdateFragments();
		this.RebuildMesh();
	}

	protected virtual void CreateTables() {
		vertices = new Vector3[sides * MAX_FRAGMENTS];
		// Each link between consecutive rings has `sides` quads, each quad is 2 triangles of 3
		// indices, and 50 rings need 49 links.
		triangles = new int[sides * 6 * (MAX_FRAGMENTS - 1)];
		uvs = new Vector2[sides * MAX_FRAGMENTS];
		normals = new Vector3[sides * MAX_FRAGMENTS];
		centerpoints = new Vector3[MAX_FRAGMENTS];
	}

	public void SetParent(Transform parent) {
		base.transform.parent = parent;
		this.parent = parent;
	}

	public void ChangeSettings(int sides, float circumradius, float sectionLength, float fragmentLifetime) {
		// Tables are rebuilt only when they already exist and sides changes. Other new values only
		// affect fragments created afterwards.
		bool resize = vertices != null && sides != this.sides;
		this.sides = sides;
		this.circumradius = circumradius;
		this.sectionLength = sectionLength;
		this.fragmentLifetime = fragmentLifetime;
		if (resize) {
			CreateTables();
			// Old indices refer to the previous layout, so every cursor restarts at 0.
			vertIndex = 0;
			triIndex = 0;
			uvIndex = 0;
			normIndex = 0;
			centIndex = 0;
			if (this.parent != null) {
				this.CreateFragment();
				this.CreateFragment();
				this.LinkFragment();
			}
		}
	}

	protected virtual void CreateFragment() {
		// Ring offsets are built in the parent's local XY plane, so each ring lies across the
		// parent's forward axis and is stored in world space.
		Matrix4x4 m = Matrix4x4.TRS(parent.position, parent.rotation, Vector3.one);
		// Pre-incrementing leaves centIndex on the newest centerpoint, which is the one
		// UpdateFragments checks.
		centIndex++;
		if (centIndex >= centerpoints.Length) {
			centIndex = 0;
		}
		centerpoints[centIndex] = parent.position;
		lastStretchPosition = parent.position;

		for (int i = 0; i < sides; i++) {
			// The half-step offset rotates the polygon. With 4 sides the corners fall at 45°,
			// 135°, 225° and 315°, giving a square whose edges are axis-aligned.
			float step = ((float)Mathf.PI / sides) + i * (2 * (float)Mathf.PI / sides);
			tempV3.x = circumradius * Mathf.Sin(step);
			tempV3.y = circumradius * Mathf.Cos(step);
			tempV3.z = 0f;
			vertices[vertIndex] = m.MultiplyPoint3x4(tempV3);
			vertIndex++;
			if (vertIndex >= vertices.Length) {
				vertIndex = 0;
			}
		}

		for (int i = 0; i < sides; i++) {
			uvs[uvIndex] = Vector2.zero;
			normals[normIndex] = Vector2.one;
			uvIndex++;
			if (uvIndex >= uvs.Length) {
				uvIndex = 0;
			}
			normIndex++;
			if (normIndex >= normals.Length) {
				normIndex = 0;
			}
		}
	}

	/// <summary>
	/// Returns the unnormalized cross product (B-A)×(C-A). Its length is twice the triangle's area.
	/// </summary>
	protected Vector3 CalculateNormal(Vector3 A, Vector3 B, Vector3 C) {
		Vector3 u = B - A;
		Vector3 v = C - A;
		Vector3 normal;
		normal.x = u.y * v.z - u.z * v.y;
		normal.y = u.z * v.x - u.x * v.z;
		normal.z = u.x * v.y - u.y * v.x;

		return normal;
	}

	protected virtual void LinkFragment() {
		int n1, n2;
		// Start of the previous ring, 2*sides behind the cursor, wrapping to the buffer's end.
		// With sides 4 and vertIndex 4, it is 200-8+4 = 196, so the previous ring is 196..199 and
		// the new one is 0..3.
		int firstVertInFragment = (vertIndex < (2 * sides)) ? (vertices.Length - 2 * sides + vertIndex) : (vertIndex - 2 * sides);
		// Because rings start at multiples of sides, n2+1 never needs its own wrap here.
		for (int i = 0; i < sides - 1; i++) {
			n1 = firstVertInFragment + i;
			n2 = n1 + sides;
			n2 = (n2 < vertices.Length) ? (n2) : (n2 - vertices.Length);
			
			// Top-left triangle
			AddTriangle(n1, n2, n2 + 1);
			
			// Bottom-right triangle
			AddTriangle(n2 + 1, n1 + 1, n1);
		}

		// The closing quad joins each ring's last vertex to its first. With first = 0 and sides 4,
		// that uses 3, 7, 4 and 0.
		n1 = firstVertInFragment + sides - 1;
		n2 = n1 + sides;
		n2 = (n2 < vertices.Length) ? (n2) : (n2 - vertices.Length);
		
		// Top-left triangle
		AddTriangle(n1, n2, n2 - sides + 1);
		
		// Bottom-right triangle
		AddTriangle(n2 - sides + 1, n1 - sides + 1, n1);
	}

	/// <summary>
	/// Moves the newest ring, the `sides` vertices just before vertIndex, by the parent's movement
	/// since the last stretch or new fragment. When vertIndex is 0, those vertices sit at the end
	/// of the buffer.
	/// </summary>
	protected virtual void StretchLastFragment() {
		Vector3 offset = this.parent.position - this.lastStretchPosition;
		for (int i = 1; i < sides+1; i++) {
			int num = (vertIndex - i >= 0) ? (vertIndex - i) : (vertices.Length - i);
			vertices[num] += offset;
		}
		this.lastStretchPosition = this.parent.position;
	}

	protected virtual void UpdateFragments() {
		if (this.parent != null) {
			lastParentPosition = currentParentPosition;
			currentParentPosition = this.parent.position;
			trail.GetComponent<Renderer>().material.SetVector("_Parent",
				new Vector4(parent.position.x, parent.position.y, parent.position.z, 1));

			trail2.GetComponent<Renderer>().material.SetVector("_Parent",
				new Vector4(parent.position.x, parent.position.y, parent.position.z, 1));

			float newFadeEnd = Vector3.Distance(parent.position, originalPosition);
			// _PEnd only shrinks once the parent is within shaderFadeEnd of where the trail
			// started. For example, with shaderFadeEnd 5 and distance 3, _PEnd becomes 2, clamped
			// to at least 0.1.
			if (newFadeEnd < shaderFadeEnd) {
				newFadeEnd = Mathf.Clamp(newFadeEnd - 1.0f, 0.1f, shaderFadeEnd);
				trail.GetComponent<Renderer>().material.SetFloat("_PEnd", newFadeEnd);
				trail2.GetComponent<Renderer>().material.SetFloat("_PEnd", newFadeEnd);
			}
		} else {
			// Without a parent, the head advances 0.5 units per frame, scaled by timeScale, along
			// the last movement. If the last two positions are equal, the normalized direction is
			// zero and the head stops.
			tempV3 = (currentParentPosition - lastParentPosition).normalized * 0.5f * Time.timeScale;
			currentParentPosition += tempV3;
			lastParentPosition += tempV3;
			trail.GetComponent<Renderer>().material.SetVector("_Parent",
				new Vector4(currentParentPosition.x, currentParentPosition.y, currentParentPosition.z, 1));
			trail2.GetComponent<Renderer>().material.SetVector("_Parent",
				new Vector4(currentParentPosition.x, currentParentPosition.y, currentParentPosition.z, 1));
			if (Vector3.Distance(centerpoints[centIndex], currentParentPosition) > shaderFadeEnd) {
				Destroy(gameObject);
			}
		}
	}

	protected void RebuildMesh() {
		// Clearing first keeps the old triangle list from being checked against a new vertex
		// array. Triangle slots that are still zero form degenerate triangles.
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uvs;
		mesh.normals = normals;
		mesh2.Clear();
		mesh2.vertices = vertices;
		mesh2.triangles = triangles;
		mesh2.uv = uvs;
		mesh2.normals = normals;
	}

	protected void AddTriangle(int a, int b, int c) {
		triangles[triIndex] = a;
		triIndex++;
		triangles[triIndex] = b;
		triIndex++;
		triangles[triIndex] = c;
		triIndex++;
		// triangles.Length is a multiple of 3, so the wrap always lands on a triangle boundary.
		if (triIndex >= triangles.Length) {
			triIndex = 0;
		}
	}

	protected virtual void Unpin() {
		if (this.parent == null) {
			Debug.LogWarning("No parent assigned for trail!");
		}
		this.lastParentPosition = this.parent.position;
		this.currentParentPosition = this.parent.position;
		this.lastStretchPosition = this.parent.position;
		this.shaderFadeEnd = trail.GetComponent<Renderer>().material.GetFloat("_PEnd");
		// The vertices are already world positions, so the object is detached and given an
		// identity transform to render them in place.
		transform.parent = Folders.Trails;
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}
}
