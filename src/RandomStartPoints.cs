/*
 * Picks one child of this object at random, raises it 1.6 units and teleports the player there. It
 * then destroys its own GameObject.
 */
using UnityEngine;
using System;

public class RandomStartPoints : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Millisecond is 0 to 999, so only a thousand different seeds can occur.
		UnityEngine.Random.seed = DateTime.UtcNow.Millisecond;

		// The integer Range excludes its upper bound, so every child index from 0 to childCount -
		// 1 can be picked.
		Transform randomTransform = transform.GetChild(UnityEngine.Random.Range(0,transform.childCount)).transform ;
        randomTransform.transform.position += new Vector3(0, 1.6f, 0);

		PlayerActions.InstantTeleport( randomTransform ) ;

        Destroy(this.gameObject);
	}

    void Update()
    {
    }
	
}
