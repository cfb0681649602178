/*
 * On Start, stores this transform as the current player's first chain link.
 */
using UnityEngine;

public class ChainFirstLink : MonoBehaviour {
	private void Start()
	{
		PlayerActions.CURRENT.GetComponent<PlayerController>().FirstChainLink = transform;
	}
	
	private void Update ()
	{
	
	}
}
