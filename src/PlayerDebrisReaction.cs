/*
 * Tests trigger contacts on the object's required capsule collider against the layer named Debris,
 * and holds a serialized animation curve and a last-shake time.
 */
using UnityEngine;

[AddComponentMenu ("GALLARIX/Player/Player Debris Reaction")]
[RequireComponent (typeof(CapsuleCollider))]
public class PlayerDebrisReaction : MonoBehaviour {
	
	#region Members
	
	[SerializeField]
	AnimationCurve curve ;
	
	float lastShakeGlowTime;
	
	#endregion Members
	
	#region API
	
	void Start () {

	}
	
	void OnTriggerEnter(Collider col){
		// NameToLayer returns -1 when no layer has that name, and no GameObject's layer is -1, so
		// in that case nothing matches.
		if(col.gameObject.layer == LayerMask.NameToLayer ("Debris")){
		}
	}

	
	#endregion API
}
