/*
 * Marks a spot the AI can camp at, taking position and facing from its transform and the focus
 * target from an assigned object. Enabling registers it with AIEnvironment and clears Checked, and
 * disabling unregisters it, so only active points are known.
 */
using UnityEngine;

public class BriraroAiCampingPoint : MonoBehaviour
{
	[ShowInDebug]
	public GameObject bodyFocus;
	public Vector3 Position => base.transform.position;

	public Vector3 Direction => base.transform.forward;

	/// <summary>
	/// bodyFocus must be assigned before this is read.
	/// </summary>
	public Transform BodyFocus => bodyFocus.transform;

	public bool Checked { get; set; }

	private void OnEnable()
	{
		AIEnvironment.Instance.RegisterCampingPoint(this);
		// Reset on every enable, so a re-enabled point starts unchecked.
		Checked = false;
	}

	private void OnDisable()
	{
		AIEnvironment.Instance.UnregisterCampingPoint(this);
	}

	private void OnDrawGizmos()
	{
		// Editor marker: a vertical stem of 0.5, then a yellow arrow outline whose tip is 0.5
		// ahead along the facing direction.
		Gizmos.DrawIcon(base.transform.position + Vector3.up * 0.5f, "Camping.png", true);
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(base.transform.position + Vector3.up * 0.5f, base.transform.position);
		Gizmos.DrawLine(base.transform.position + base.transform.right * 0.25f + base.transform.forward * -0.5f, base.transform.position + base.transform.right * 0.25f);
		Gizmos.DrawLine(base.transform.position + base.transform.right * -0.25f + base.transform.forward * -0.5f, base.transform.position + base.transform.right * -0.25f);
		Gizmos.DrawLine(base.transform.position + base.transform.right * 0.25f + base.transform.forward * -0.5f, base.transform.position + base.transform.right * -0.25f + base.transform.forward * -0.5f);
		Gizmos.DrawLine(base.transform.position + base.transform.right * 0.25f, base.transform.position + base.transform.right * 0.5f);
		Gizmos.DrawLine(base.transform.position + base.transform.right * -0.25f, base.transform.position + base.transform.right * -0.5f);
		Gizmos.DrawLine(base.transform.position + base.transform.right * 0.5f, base.transform.position + base.transform.forward * 0.5f);
		Gizmos.DrawLine(base.transform.position + base.transform.right * -0.5f, base.transform.position + base.transform.forward * 0.5f);
	}
}
