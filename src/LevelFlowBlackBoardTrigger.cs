/*
 * Sets one named variable on the level flow's blackboard when a collider on a chosen layer enters
 * this trigger, then destroys its own object.
 */
using UnityEngine;
public class LevelFlowBlackBoardTrigger : MonoBehaviour
{
	LevelFlowControl flow;
	public string VariableName = string.Empty;
	public bool Value = true;
	public LayerMask CollidableLayers;
	void Start()
	{
		flow = FindObjectOfType<LevelFlowControl>();	
	}
	
	void Update()
	{
	}
	
	void OnTriggerEnter(Collider col)
	{
		// A mask bit test: a collider on layer 8 matches when bit 8 of the mask is set. Destroying
		// the object afterwards makes the trigger fire only once.
		if ((CollidableLayers.value & 1 << col.gameObject.layer) != 0)
		{
			NodeCanvas.Framework.Blackboard b = flow.GetComponent<NodeCanvas.Framework.Blackboard>();
			b.SetValue(VariableName,Value);
			Destroy(this.gameObject);
		}
	}
}
