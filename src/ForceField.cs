/*
 * When the player leaves the InnerRadius sphere, pushes them by setting MovementOffset along the
 * direction from the centre to the player, scaled by the distance past the radius times
 * Ciąglaność. At 7 units with radius 5 and factor 5, the offset length is 10. Inside the radius
 * the offset keeps its last value. OuterOffset is used only for the gizmo.
 */
using UnityEngine;

public class ForceField : MonoBehaviour {

	PlayerController PC;

	public float InnerRadius = 5f;
	public float OuterOffset = 0.5f;
	public float Ciąglaność = 5f;
	// Use this for initialization
	void Start () 
	{
		PC = PlayerActions.CURRENT.GetComponent<PlayerController>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		var realdist = (PC.transform.position - transform.position);
		if(realdist.magnitude > InnerRadius)
		{
			PC.MovementOffset = realdist.normalized * (realdist.magnitude - InnerRadius) * Ciąglaność;
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;

		Gizmos.DrawWireSphere(this.transform.position, InnerRadius);
			
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(this.transform.position, InnerRadius + OuterOffset);
	}
}
