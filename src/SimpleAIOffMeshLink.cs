/*
 * Hides the renderer and collider of a link marker and of the helper's linked object at start.
 * TraverseSpeedOverride is the agent speed the enemy AI uses while crossing this link. Every
 * customType case, including the default, does the same thing.
 */
using UnityEngine;

public class SimpleAIOffMeshLink : MonoBehaviour
{
	public OffMeshLink link;
	public SimpleAIOffMeshLinkType customType;
    public float TraverseSpeedOverride = 1f;
	void Start ()
    {
	    link = gameObject.GetComponent<OffMeshLink>();
        switch (customType)
        {
            case SimpleAIOffMeshLinkType.Custom:
            case SimpleAIOffMeshLinkType.JumpOver:
            case SimpleAIOffMeshLinkType.Drop:
            default:
                GetComponent<Renderer>().enabled = false;
                GetComponent<Collider>().enabled = false;
                // Needs an OffMeshLinkHelper on the same object, whose link object also has a
                // Renderer and a Collider.
                GetComponent<OffMeshLinkHelper>().link.GetComponent<Renderer>().enabled = false;
                GetComponent<OffMeshLinkHelper>().link.GetComponent<Collider>().enabled = false;
                break;
        }

    }
}
