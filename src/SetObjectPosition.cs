using UnityEngine;

public class SetObjectPosition : MonoBehaviour {
	public Vector3 FinalObjectPosition;
	void Start () {
		Apply();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Apply()
	{
		transform.position = FinalObjectPosition;
	}
}
