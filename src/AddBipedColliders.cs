using UnityEngine;

/// <summary>
/// Start and Update are empty; this component has no effect.
/// </summary>
public class AddBipedColliders : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
