using UnityEngine;

/// <summary>
/// Overlay trigger.
/// </summary>
[AddComponentMenu("SUPERHOT/Other/Overlay Trigger")]
[RequireComponent(typeof(BoxCollider))]
public class OverlayTrigger : MonoBehaviour
{
	/// <summary>
	/// The words the trigger will add to the overlay queuey.
	/// </summary>
	public OverlayObject[] objects;
	/// <summary>
	/// The general duration scale.
	/// </summary>
	public float generalDurationScale = 1f;

	/// <summary>
	/// Trigger mode lets the player walk through the required BoxCollider while entry events still
	/// fire.
	/// </summary>
	private void Awake()
	{
		GetComponent<Collider>().isTrigger = true;
	}
	
	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag != "Player")
		{
			return;
		}
		OverlayQueue.Load(objects);
		// Destroying the trigger makes it one-shot, so the objects are queued only once.
		Object.Destroy(gameObject);
	}
}
