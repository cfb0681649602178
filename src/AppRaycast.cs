/*
 * Software raycaster that draws a triangle mesh as shaded text characters. The constructor copies
 * every triangle of a mesh prefab into VrPolygon objects and destroys the instance. Each Redraw
 * casts one ray per screen cell from the camera against every triangle, keeps the nearest hit and
 * maps its squared distance to a shading character and a color digit. Arrow keys move and turn the
 * camera; Q and E lower and raise it.
 */
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;

/// <summary>
/// Triangle given by three vertices in the mesh's local space.
/// </summary>
class VrPolygon
{
	public List<Vector3> Vertices = new List<Vector3>();

	public VrPolygon(Vector3 one, Vector3 two, Vector3 three)
	{
		Vertices.Add(one);
		Vertices.Add(two);
		Vertices.Add(three);
	}
}

public class AppRaycast : SHGUIappbase
{
	private const string shading = "░░░░░░░░░▒▒▒▓▓▓███";

	private const float renderDistance = 15f;

	private const float EPSILON = 0.1f;

	private List<VrPolygon> polygons = new List<VrPolygon>();

	private Vector3 CameraPosition = new Vector3(-0f, -1.5f, 0f);

	private Vector3 CameraDirection = new Vector3(0f, 0f, 1f);

	private Quaternion CameraRotation = Quaternion.Euler(0f, 180f, 0f);

	private bool drawDebug = false;

	private float fovH = 3f;

	private float fovV = 3f;

	private float xRayStep;

	private float yRayStep;

	private int halfXRes;

	private int halfYRes;

	public AppRaycast() : base("raycaster", true)
	{
		PreparePolygons();
		xRayStep = fovV / SHGUI.current.resolutionX;
		yRayStep = fovH / SHGUI.current.resolutionY;
		halfXRes = SHGUI.current.resolutionX / 2;
		halfYRes = SHGUI.current.resolutionY / 2;
	}

	private void PreparePolygons()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("mad")) as GameObject;
		MeshFilter[] componentsInChildren = gameObject.GetComponentsInChildren<MeshFilter>();
		MeshFilter[] array = componentsInChildren;
		foreach (MeshFilter meshFilter in array)
		{
			Vector3[] vertices = meshFilter.mesh.vertices;
			for (int j = 0; j < meshFilter.mesh.subMeshCount; j++)
			{
				int[] indices = meshFilter.mesh.GetIndices(j);
				// Reads indices in groups of three, which assumes triangle topology.
				for (int k = 0; k < indices.Length; k += 3)
				{
					polygons.Add(new VrPolygon(vertices[indices[k]], vertices[indices[k + 1]], vertices[indices[k + 2]]));
				}
			}
		}
		Object.Destroy(gameObject);
		Debug.Log("polyCount: " + polygons.Count);
	}

	public override void Update()
	{
	}

	public override void Redraw(int offx, int offy)
	{
		Ray ray = default(Ray);
		float num = float.MaxValue;
		ray.origin = CameraPosition;
		for (int i = 0; i < SHGUI.current.resolutionX; i++)
		{
			for (int j = 0; j < SHGUI.current.resolutionY; j++)
			{
				num = float.MaxValue;
				// Rays are not normalized, so hit distances are measured in multiples of the ray
				// length. Each cell's offset from the center tilts the forward vector by the step
				// sizes.
				ray.direction = CameraRotation * (CameraDirection + new Vector3((float)(i - halfXRes) * xRayStep, (float)(j - halfYRes) * yRayStep, 0f));
				// Every cell tests every triangle, so cost grows with cells times triangles.
				for (int k = 0; k < polygons.Count; k++)
				{
					VrPolygon polygon = polygons[k];
					float num2 = IntersectTriangle(ref polygon, ray, num);
					if (!(num2 >= 0f) || !(num2 < num))
					{
						continue;
					}
					num = num2;
					int num3 = shading.Length - 1 - Mathf.Clamp((int)(num2 / 2f), 0, shading.Length - 1);
					// num3 above 14 means (int)(hit/2) is at most 2, so a hit closer than 6 ends
					// the search for this cell early.
					if (num3 > 14)
					{
						break;
					}
				}
				if (num >= 0f && num < 1000f)
				{
					// The squared distance sets the shade: distance 3 gives 9, index 17 - 4 = 13
					// ('▓') and color digit 4, while distance 10 gives index 0 and digit 1. Cells
					// with no hit are not written.
					num *= num;
					int num4 = shading.Length - 1 - Mathf.Clamp((int)(num / 2f), 0, shading.Length - 1);
					char c = shading[num4];
					num4 = Mathf.Clamp(num4 - 9, 1, 9);
					char c2 = num4.ToString()[0];
					// Rows are flipped so rays aimed higher draw nearer the top.
					SHGUI.current.SetPixelFront(c, i, SHGUI.current.resolutionY - j, c2);
				}
			}
		}
	}

	public override void ReactToInputKeyboard(SHGUIinput key)
	{
		if (base.fadingOut)
		{
			return;
		}
		if (key == SHGUIinput.up)
		{
			CameraPosition += CameraRotation * CameraDirection / 10f;
		}
		if (key == SHGUIinput.down)
		{
			CameraPosition -= CameraRotation * CameraDirection / 10f;
		}
		if (key == SHGUIinput.left)
		{
			CameraRotation *= Quaternion.Euler(0f, -2f, 0f);
		}
		if (key == SHGUIinput.right)
		{
			CameraRotation *= Quaternion.Euler(0f, 2f, 0f);
		}
		if (Input.GetKeyDown(KeyCode.Q))
		{
			CameraPosition.y -= EPSILON;
		}
		if (Input.GetKeyDown(KeyCode.E))
		{
			CameraPosition.y += EPSILON;
		}
		if (key == SHGUIinput.esc)
		{
			SHGUI.current.PopView();
		}
		if (key == SHGUIinput.enter)
		{
			drawDebug = !drawDebug;
		}
	}

	public override void ReactToInputMouse(int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (base.fadingOut)
		{
			return;
		}
	}

	/// <summary>
	/// Möller–Trumbore intersection that returns the ray parameter t of the hit. It returns -1 when
	/// the ray is nearly parallel (|det| &lt; 0.1), when the hit falls outside the triangle's
	/// barycentric range, or when t is at most 0.1. Both windings are accepted because det may have
	/// either sign.
	/// </summary>
	private float IntersectTriangle(ref VrPolygon triangle, Ray direction, float closestDistance = float.MaxValue)
	{
		Vector3 v0 = triangle.Vertices[0];
		Vector3 v1 = triangle.Vertices[1];
		Vector3 v2 = triangle.Vertices[2];
		Vector3 origin = direction.origin;
		Vector3 vector4 = direction.direction;
		Vector3 edge1 = v1 - v0;
		Vector3 edge2 = v2 - v0;
		Vector3 pvec = Vector3.Cross(vector4, edge2);
		Vector3 qvec, tvec;
		float det = Vector3.Dot(edge1, pvec);
		if (det > -0.1f && det < 0.1f)
		{
			return -1f;
		}
		float invDet = 1f / det;
		tvec = origin - v0;
		float u = Vector3.Dot(tvec, pvec) * invDet;
		if (u < 0f || u > 1f)
		{
			return -1f;
		}
		qvec = Vector3.Cross(tvec, edge1);
		float v = Vector3.Dot(vector4, qvec) * invDet;
		if (v < 0f || u + v > 1f)
		{
			return -1f;
		}
		float t = Vector3.Dot(edge2, qvec) * invDet;
		if (t > 0.1f)
		{
			return t;
		}
		return -1f;
	}
}
