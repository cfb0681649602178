/*
 * Builds a physical chain between Origin and Destination from template objects and hands its ends
 * to the player controller. GenerateChain clones the origin and the first link, fills the gap with
 * evenly spaced links each jointed to the previous one, and parents everything under a new object
 * named Chain. ResetChain removes that object by name. RefreshPlayerConnection uses the instance
 * fields that GenerateChain sets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class ChainGenerator : MonoBehaviour 
{
	public Transform Origin;
	public Transform Destination;
	
	public Transform Link;
	public Transform FirstLink;
	public GameObject ForceField;

	public PlayerController PC;

	private Transform OriginInstance;
	private Transform FirstLinkInstance;
	
	private List<Transform> links = new List<Transform>();

	private void Start()
	{	
		
	}

	private void Update()
	{
	
	}

	public void GenerateChain()
	{
		links.Clear();
		GameObject chain = new GameObject("Chain");
		chain.transform.position = Vector3.zero;
		

		// The templates are switched on so their clones start active, then switched off again at
		// the end.
		Link.gameObject.SetActive(true);
		FirstLink.gameObject.SetActive(true);
		Origin.gameObject.SetActive(true);


		OriginInstance = Instantiate(Origin, Origin.position, Origin.rotation) as Transform;
		FirstLinkInstance = Instantiate(FirstLink, FirstLink.position, FirstLink.rotation) as Transform;

		// Links are spaced half a box width apart: a 5-unit gap with a 1-unit collider gives 10
		// links. Below half a width the count is 0, the loop is skipped, and the origin joins the
		// first link directly.
		int numberOfLinks = (int)((OriginInstance.position - Destination.position).magnitude / (Link.GetComponent<BoxCollider>().size.x / 2));


		
		FirstLinkInstance.GetComponent<SpringJoint>().connectedBody = Destination.GetComponent<Rigidbody>();
		FirstLinkInstance.transform.position = Destination.position;
		links.Add(FirstLinkInstance);
		for (int i = 1; i < numberOfLinks; i ++)
		{
			Transform link = Instantiate(Link) as Transform;
			link.position = links[i - 1].position + (OriginInstance.position - Destination.position) / numberOfLinks;
			link.LookAt(Destination);
			
			link.GetComponent<CharacterJoint>().connectedBody = links[i - 1].GetComponent<Rigidbody>();
			link.transform.parent = chain.transform;

			float rotationOffset = 0f;
			// Odd-indexed links get an extra 90 degree turn about x, so neighbouring links
			// alternate orientation.
			if ((i % 2) == 1) 
				rotationOffset = 90;
			
			link.Rotate(rotationOffset,90,0);
			link.GetComponent<RigidbodyVelocityMeter>().ForceField = ForceField;
			
			links.Add(link);
		}
		OriginInstance.GetComponent<CharacterJoint>().connectedBody = links.Last().GetComponent<Rigidbody>();
		OriginInstance.transform.parent = chain.transform;
		FirstLinkInstance.transform.parent = chain.transform;


		Link.gameObject.SetActive(false);
		FirstLink.gameObject.SetActive(false);
		Origin.gameObject.SetActive(false);

		RefreshPlayerConnection();
	}

	public void ResetChain()
	{
		links.Clear();
		DestroyImmediate(GameObject.Find("Chain"));
	}

	public void RefreshPlayerConnection()
	{
		PC.ChainControlled = true;
		PC.ChainOrigin = OriginInstance;
		PC.FirstChainLink = FirstLinkInstance;
	}


}
