/*
 * Each frame casts a ray along the camera's forward direction, up to 400 units, against mask. A
 * destructible block that is hit and not yet being destroyed is either destroyed or marked for
 * hover. It is destroyed when the right bumper, the trigger past half, Action1 or automatic mode
 * applies. After hitCountToAutomatic destructions, automatic mode destroys whatever is aimed at
 * without input. Instance is set in Awake so level timelines can switch the component on and off.
 */
using InControl;
using UnityEngine;

public class piCyberSpaceEraser : MonoBehaviour
{
	public static piCyberSpaceEraser Instance;

    public LayerMask mask;

    public GameObject particlesPrefab;
    public Material animateHoverMaterial;

    bool automatic = false;
    public int hitCountToAutomatic = 10;

    void Awake()
    {
    	Instance = this;
    }

    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        Ray ray = new Ray(CameraManager.Instance.transform.position, CameraManager.Instance.StandardCamera.transform.forward);
        RaycastHit hit = new RaycastHit();

        // When nothing is hit, the default RaycastHit keeps a null collider, and the check below
        // relies on that.
        Physics.Raycast(ray, out hit, 400, mask, QueryTriggerInteraction.Ignore);

        if ( hit.collider != null )
        {
            piCyberSpaceDestructibleBlock block = hit.collider.gameObject.GetComponent<piCyberSpaceDestructibleBlock>();
            if ( block != null )
            {
                if ( !block.destructionStarted )
                {
                    if ( InputManager.ActiveDevice.RightBumper.IsPressed || InputManager.ActiveDevice.RightTrigger > 0.5f || InputManager.ActiveDevice.Action1.IsPressed || automatic )
                    {
                        block.particlesPrefab = particlesPrefab;
                        block.animateHoverMaterial = animateHoverMaterial;
                        block.StartDestruction();

                        // With the default of 10, the tenth started destruction turns automatic
                        // on, and nothing here turns it off again.
                        --hitCountToAutomatic;
                        if ( hitCountToAutomatic <= 0 )
                        {
                            automatic = true;
                        }

                        TimeControl.GetNewSimplifiedTimeShifter(1.5f, 1f);
                    }
                    else
                    {
                        block.animateHover = true;
                        block.animateHoverMaterial = animateHoverMaterial;
                    }
                }
            }
        }

       
    }
}
