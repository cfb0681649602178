using UnityEngine;


// this class act as a data cotainer
[AddComponentMenu( "SUPERHOT/Player/Player Actions" )]
public class PlayerLookData {
	public GameObject Object;
	public float Distance;
}
