/*
 * Breaks its object into physics fragments. Cut slices the object once with Cutinator, stores the
 * mean velocity of the parent's Rigidbodies and hides the renderer. Update then, every second
 * frame, slices all fragments by a plane through one body part's position and up axis, walking
 * body parts from the last index down. After each slice Prepare activates the fragments, puts them
 * on the Debris layer and gives them the mean velocity times 1 to 1.5. When the index reaches 0,
 * Explode adds random impulses.
 */
using UnityEngine;

public class CutParent : MonoBehaviour {
	
	public GameObject debugPlanePrefab;

	private bool once = true;
	
	private bool cut = false;
	
	private System.Collections.Generic.List<GameObject> fragmentList;
	
	// Use this for initialization
	void Start () {
		
		// Gathered from the parent's children, so sibling Rigidbodies are included along with any
		// on this object.
		bodyParts = gameObject.transform.parent.GetComponentsInChildren<Rigidbody>();
		
		
	}
	
	Rigidbody[] bodyParts;
	
	private float freezeTime = 0.0f;
	private bool exploded = false;
	
	private Vector3 forceFromBodyParts;
	
	public void Cut(Transform origin)
	{	
		if(!cut)
		{
			// The once flag makes repeated Cut calls do nothing after the first that yields
			// fragments.
			if(once)  //patch
			{
				once = false;
				
				// Slices once; if no fragments result, the cut is abandoned and a later Cut call
				// may try again.
				fragmentList = Cutinator.Slice(gameObject, 0f, false);
				if(fragmentList == null || fragmentList.Count == 0)
				{
					fragmentList = null;
					once = true;
					return;
				}
				
				// Mean velocity example: parts moving at (2,0,0) and (0,0,0) give (1,0,0).
				forceFromBodyParts = Vector3.zero;
				
				for(int i = 0; i < bodyParts.Length; i++)
				{
					forceFromBodyParts += bodyParts[i].GetComponent<Rigidbody>().velocity;
				}
				
				forceFromBodyParts = forceFromBodyParts / bodyParts.Length;
				
				gameObject.GetComponent<Renderer>().enabled = false;
			
				currentBodyPart = bodyParts.Length - 1;
			}
		}
	}

	private bool skip = true;
	private int currentBodyPart;

	void Update()
	{
		if(!cut)
		{
			if(fragmentList != null)
			{
				// On skip frames the counter is -1 and the loop body never runs; on the others it
				// is 1, so one body part is used every second frame.
				int optionalCounter = 1 ;
	
				if(skip)
				{
					optionalCounter = -1;
				}
				
				skip = !skip;
			
				while(currentBodyPart >= 0)
				{
					if(optionalCounter <= 0)
					{
						break;
					}
					
					int i = (int)Random.Range(0, bodyParts.Length);
					i = currentBodyPart;
					
					fragmentList = CutAllItemsInList(fragmentList, bodyParts[i].gameObject.transform.position, bodyParts[i].gameObject.transform.up);
					
					optionalCounter--;
					
					Prepare();
					
					currentBodyPart--;
				}
				
				// Stops once the index reaches 0, so part 0 never supplies a plane; with 3 parts,
				// the planes come from parts 2 and 1.
				if(currentBodyPart <= 0)
				{
					cut = true;
					freezeTime = Time.time;
					
					Explode();
					gameObject.GetComponent<Renderer>().enabled = false;
				}
			}
		}
	}
	
	private void Freeze()
	{
		for(int i = 0; i < fragmentList.Count; i++)
		{
			fragmentList[i].SetActive(true);
			fragmentList[i].GetComponent<Rigidbody>().useGravity = false;
			fragmentList[i].GetComponent<Renderer>().useLightProbes = true;
		}
	}
	
	/// <summary>
	/// Each fragment gets an AnimHDRPhase component plus random impulse force and torque of
	/// magnitude up to 3.
	/// </summary>
	private void Explode()
	{
		exploded = true;
			
		for(int i = 0; i < fragmentList.Count; i++)
		{
			AnimHDRPhase.AddAnimHDRPhaseComponent(fragmentList[i], 0f, 0f);
			fragmentList[i].GetComponent<Rigidbody>().AddForce(Random.insideUnitSphere*3, ForceMode.Impulse);
			fragmentList[i].GetComponent<Rigidbody>().AddTorque(Random.insideUnitSphere*3, ForceMode.Impulse);
		}
	}
	
	
	/// <summary>
	/// Runs after every slice so that newly made pieces also get physics settings and velocity.
	/// </summary>
	private void Prepare()
	{
		exploded = true;
			
		for(int i = 0; i < fragmentList.Count; i++)
		{
			fragmentList[i].SetActive(true);
			fragmentList[i].GetComponent<Rigidbody>().useGravity = true;
			fragmentList[i].layer = LayerMask.NameToLayer("Debris");
			fragmentList[i].GetComponent<Rigidbody>().velocity = forceFromBodyParts * Random.Range(1f, 1.5f);
			fragmentList[i].GetComponent<Rigidbody>().solverIterationCount = 3;
			fragmentList[i].GetComponent<Rigidbody>().angularDrag = 0f;
			fragmentList[i].GetComponent<Rigidbody>().drag = 0f;
			fragmentList[i].GetComponent<Renderer>().useLightProbes = true;
		}
	}
	
	/// <summary>
	/// Slices the fragment at index i; a non-empty result replaces it with the pieces appended at
	/// the end.
	/// </summary>
	private System.Collections.Generic.List<GameObject> CutSpecyficItemInList(System.Collections.Generic.List<GameObject> list, int i, Vector3 pos, Vector3 norm)
	{
		int whichItem = i;
		
		System.Collections.Generic.List<GameObject> cutResult = Cutinator.Slice(list[whichItem], pos, norm, 0.1f, true, false);
						
		if(cutResult.Count > 0)
		{
			list.RemoveAt(whichItem);
			
			for(int c = 0; c < cutResult.Count; c++)
			{
				list.Add(cutResult[c]);	
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// Same as above, but for a randomly chosen fragment.
	/// </summary>
	private System.Collections.Generic.List<GameObject> CutRandomItemInList(System.Collections.Generic.List<GameObject> list, Vector3 pos, Vector3 norm)
	{
		int whichItem = (int)Random.Range(0, list.Count);
		
		System.Collections.Generic.List<GameObject> cutResult = Cutinator.Slice(list[whichItem], pos, norm, 0.1f, true, false);
						
		if(cutResult.Count > 0)
		{
			list.RemoveAt(whichItem);
			
			for(int c = 0; c < cutResult.Count; c++)
			{
				list.Add(cutResult[c]);	
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// Pieces from each slice are appended at the end with random impulses; the same list instance
	/// is returned.
	/// </summary>
	private System.Collections.Generic.List<GameObject> CutAllItemsInList(System.Collections.Generic.List<GameObject> list, Vector3 pos, Vector3 norm)
	{
		for(int i = 0; i < list.Count; i++)
		{	
			int whichItem = i;
			
			System.Collections.Generic.List<GameObject> cutResult = Cutinator.Slice(list[whichItem], pos, norm, 0.1f, true, false);
							
			if(cutResult.Count > 0)
			{
				list.RemoveAt(whichItem);
				
				for(int c = 0; c < cutResult.Count; c++)
				{
					cutResult[c].GetComponent<Rigidbody>().AddForce(Random.insideUnitSphere*3, ForceMode.Impulse);
					cutResult[c].GetComponent<Rigidbody>().AddTorque(Random.insideUnitSphere*3, ForceMode.Impulse);
					list.Add(cutResult[c]);	
				}
			}
		}
		
		return list;
	}
}
