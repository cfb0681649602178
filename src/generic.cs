/*
 * Collects several small, independent Unity components that share no state with each other. A
 * post-render pass forces the screen's alpha to full, and a proxy keeps a camera's field of view
 * in a public field. A surrogate lets Color go through .NET serialization. A controller swaps an
 * object between concrete and crystal looks and sets focus shader values, a crosshair plays a
 * scale punch tween, and a custom collider tests registered bodies against its layer each frame
 * with raycasts.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Holoville.HOTween;
using UnityEngine;

public class CameraPathTilt : CameraPathPoint
{
	public float tilt = 60f;
}
public class CameraDeAlpha : MonoBehaviour
{
	private void OnPostRender()
	{
		if (!this.mat)
		{
			// The inline shader writes only the alpha channel, as white, with depth test and
			// writes off, so drawing it over the screen sets every pixel's alpha to 1 and leaves
			// colour unchanged. It is built once and hidden so it is not saved with the scene.
			this.mat = new Material("Shader \"Hidden/Alpha\" {SubShader {    Pass {        ZTest Always Cull Off ZWrite Off        ColorMask A        Color (1,1,1,1)    }}}");
			this.mat.shader.hideFlags = HideFlags.HideAndDontSave;
			this.mat.hideFlags = HideFlags.HideAndDontSave;
		}
		// LoadOrtho maps the viewport to 0..1, so these four corners cover the whole screen; push
		// and pop restore the caller's matrices.
		GL.PushMatrix();
		GL.LoadOrtho();
		for (int i = 0; i < this.mat.passCount; i++)
		{
			this.mat.SetPass(i);
			GL.Begin(7);
			GL.Vertex3(0f, 0f, 0.1f);
			GL.Vertex3(1f, 0f, 0.1f);
			GL.Vertex3(1f, 1f, 0.1f);
			GL.Vertex3(0f, 1f, 0.1f);
			GL.End();
		}
		GL.PopMatrix();
	}

	private Material mat;
}

public class CameraPathPreviewSupport
{
	public static bool previewSupported
	{
		get
		{
			return true;
		}
	}

	public static string previewSupportedText
	{
		get
		{
			return string.Empty;
		}
	}
}


public class XMLVariableConverter
{
}




public class CameraProxy : MonoBehaviour
{
	public void Awake()
	{
		// The last CameraProxy to wake becomes Instance.
		CameraProxy.Instance = this;
	}

	public void Start()
	{
		this.fov = this.Camera.fieldOfView;
	}

	public void LateUpdate()
	{
		// Written every LateUpdate, so fov overrides any fieldOfView change made earlier in the
		// frame; change the fov field, not the camera.
		this.Camera.fieldOfView = this.fov;
	}

	public Camera Camera;

	public float fov;

	public static CameraProxy Instance = null;
}





internal sealed class ColorSerializationSurrogate : ISerializationSurrogate
{
	public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
	{
		Color color = (Color)obj;
		// Stores the four channels as floats under r, g, b and a, the same names SetObjectData
		// reads back.
		info.AddValue("r", color.r);
		info.AddValue("g", color.g);
		info.AddValue("b", color.b);
		info.AddValue("a", color.a);
	}

	public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
	{
		// Color is a struct, so the cast yields a copy; the filled value is returned in a new box,
		// and callers must use the return value.
		Color color = (Color)obj;
		color.r = (float)info.GetValue("r", typeof(float));
		color.g = (float)info.GetValue("g", typeof(float));
		color.b = (float)info.GetValue("b", typeof(float));
		color.a = (float)info.GetValue("a", typeof(float));
		obj = color;
		return obj;
	}
}





public class ConcreteCrystalController : MonoBehaviour
{
	private void Start()
	{
		// Focus and FocusHotswitch use these IDs, so they depend on Start having run.
		this.focusID = Shader.PropertyToID("_Focus");
		this.focusHotswitchID = Shader.PropertyToID("_HotswitchFocus");
	}

	public void MakeCrystal()
	{
		this.IsCrystal = true;
		this.ConcreteContainer.SetActive(false);
		this.CrystalContainer.SetActive(true);
	}

	/// <summary>
	/// The resets must come before the flag and the SetActive calls, because Focus and
	/// FocusHotswitch switch back to crystal first.
	/// </summary>
	public void MakeConcrete()
	{
		this.FocusHotswitch(false);
		this.Focus(false);
		this.IsCrystal = false;
		this.ConcreteContainer.SetActive(true);
		this.CrystalContainer.SetActive(false);
	}

	public void FocusHotswitch(bool b = true)
	{
		// Switches to crystal even when clearing. Reading renderer.material gives each renderer
		// its own material instance, so shared materials are not changed.
		this.MakeCrystal();
		foreach (Renderer renderer in this.CrystalContainer.GetComponentsInChildren<Renderer>())
		{
			if (renderer != null)
			{
				if (b)
				{
					renderer.material.SetFloat(this.focusHotswitchID, 1f);
				}
				else
				{
					renderer.material.SetFloat(this.focusHotswitchID, 0f);
				}
			}
		}
	}

	public void Focus(bool b = true)
	{
		// Same pattern as FocusHotswitch but on the _Focus property; the two values are set
		// independently.
		this.MakeCrystal();
		foreach (Renderer renderer in this.CrystalContainer.GetComponentsInChildren<Renderer>())
		{
			if (renderer != null)
			{
				if (b)
				{
					renderer.material.SetFloat(this.focusID, 1f);
				}
				else
				{
					renderer.material.SetFloat(this.focusID, 0f);
				}
			}
		}
	}

	public GameObject ConcreteContainer;

	public GameObject CrystalContainer;

	public bool IsCrystal;

	private int focusID;

	private int focusHotswitchID;
}


public class Crosshair : MonoBehaviour
{
	public Vector3 OriginalScale { get; private set; }

	public Renderer Renderer { get; private set; }

	public void Setup(float punchTime, float punchScale)
	{
		// Setup must run before Punch or SetColor, since it captures the resting scale and
		// renderer; its arguments replace the 0.3 and 1.5 defaults.
		this.OriginalScale = base.transform.localScale;
		this.Renderer = base.GetComponent<Renderer>();
		this.punchTime = punchTime;
		this.punchScale = punchScale;
	}

	public void Punch()
	{
		// Killing the running tween makes a second punch restart from the peak instead of
		// stacking. Example: scale 1 with punchScale 1.5 jumps to 1.5, then eases back to 1 over
		// punchTime, stepped in FixedUpdate.
		if (this.tweener != null)
		{
			this.tweener.Kill();
		}
		base.transform.localScale = this.OriginalScale * this.punchScale;
		this.tweener = HOTween.To(base.transform, this.punchTime, new TweenParms().AutoKill(true).Ease(EaseType.EaseOutQuad).Delay(0f).Prop("localScale", this.OriginalScale).UpdateType(UpdateType.FixedUpdate));
	}

	public void SetColor(Color32 color)
	{
		this.Renderer.material.SetColor("_TintColor", color);
	}

	private void Update()
	{
	}

	public CrosshairType Type;

	private Tweener tweener;

	private float punchTime = 0.3f;

	private float punchScale = 1.5f;
}


public class CustomCollider : MonoBehaviour
{
	public event CustomCollider.CollisionDelegate OnCollision;

	private void Awake()
	{
		this._collider = base.gameObject.GetComponent<Collider>();
	}

	public bool Raycast(Vector3 start, Vector3 end)
	{
		// Tests the straight segment from start to end against every collider on this object's
		// layer, not only this object's own collider.
		Vector3 a = end - start;
		float maxDistance = Vector3.Distance(end, start);
		a.Normalize();
		return Physics.Raycast(start, a, maxDistance, 1 << base.gameObject.layer);
	}

	private void Update()
	{
		for (int i = 0; i < this._bodies.Count; i++)
		{
			CustomCollider.CollisionObject co = this._bodies[i];
			// Bodies that are gone, tagged PlayerBullet, inactive or with a disabled Bullet are
			// queued and removed after the loop, since removing while indexing would skip the next
			// entry.
			if (co.body == null || co.body.CompareTag("PlayerBullet") || !co.body.activeSelf || !co.bullet.enabled)
			{
				this._bodiesToRemove.Add(co);
			}
			else
			{
				if (this.CheckCollision(co) && this.OnCollision != null)
				{
					this.OnCollision(co.body);
				}
				// Saved after the check, so the next frame's intersection test covers the path
				// moved in between.
				co.prevPosition = co.body.transform.position;
				co.isPrevPositionValid = true;
			}
		}
		for (int j = 0; j < this._bodiesToRemove.Count; j++)
		{
			CustomCollider.CollisionObject item = this._bodiesToRemove[j];
			this._bodies.Remove(item);
		}
		this._bodiesToRemove.Clear();
	}

	public void RegisterBody(GameObject body)
	{
		this._bodies.Add(new CustomCollider.CollisionObject(body));
	}

	private bool CheckInsideCollider(CustomCollider.CollisionObject co)
	{
		return this.CheckInsideCollider(co.body.transform.position);
	}

	public bool CheckInsideCollider(Vector3 point)
	{
		// Casts from the point toward this object's centre with no length limit; a ray starting
		// inside a collider does not hit it, so no hit on the layer is taken to mean the point is
		// inside.
		Vector3 a = base.gameObject.transform.position - point;
		a.Normalize();
		return !Physics.Raycast(point, a, float.PositiveInfinity, 1 << base.gameObject.layer);
	}

	private bool CheckIntersection(CustomCollider.CollisionObject co)
	{
		// A newly registered body has no previous position, so on its first frame only the inside
		// test can report a collision.
		if (!co.isPrevPositionValid)
		{
			return false;
		}
		// Example: moving from (0,0,0) to (0,0,3) casts a ray of length 3 along +z, catching a
		// thin wall passed between frames.
		Vector3 a = co.body.transform.position - co.prevPosition;
		float maxDistance = Vector3.Distance(co.body.transform.position, co.prevPosition);
		a.Normalize();
		return Physics.Raycast(co.prevPosition, a, maxDistance, 1 << base.gameObject.layer);
	}

	private bool CheckCollision(CustomCollider.CollisionObject co)
	{
		// The sweep runs only when the body is not already found inside.
		return this.CheckInsideCollider(co) || this.CheckIntersection(co);
	}

	private Collider _collider;

	private List<CustomCollider.CollisionObject> _bodies = new List<CustomCollider.CollisionObject>();

	private List<CustomCollider.CollisionObject> _bodiesToRemove = new List<CustomCollider.CollisionObject>();

	public delegate void CollisionDelegate(GameObject go);

	private class CollisionObject
	{
		public CollisionObject(GameObject body)
		{
			this.body = body;
			this.bullet = body.GetComponent<Bullet>();
		}

		public Bullet bullet;

		public GameObject body;

		public Vector3 prevPosition;

		public bool isPrevPositionValid;
	}
}
