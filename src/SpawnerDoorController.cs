/*
 * Shows a door's power state by swapping one material slot on the nested model's renderer between
 * an emission material when powered and a concrete one when not; Awake and Start both apply
 * activateOnStart.
 */
using UnityEngine;


public class SpawnerDoorController : MonoBehaviour
{
    public GameObject nestedModel;
    public bool activateOnStart = true;
    public int materialId;
    private bool currentPowerState = false;
    private MeshRenderer r;

    [ShowInDebug]
    public Material concreteMaterial;
    [ShowInDebug]
    public Material emissionMaterial;

    // Use this for initialization
    void Start ()
    {
        setPower(activateOnStart);
    }

    private void Awake()
    {
        setPower(activateOnStart);
    }
    
    // Update is called once per frame
    void Update ()
    {
        
    }

    public void setPower(bool newPowerState)
    {
        MeshRenderer r = nestedModel != null ? nestedModel.GetComponent<MeshRenderer>() : null;
        if (r != null)
        {
            // The edited array only takes effect once it is assigned back to the renderer below.
            Material[] mats = r.materials;
            if (newPowerState)
            {
                if (nestedModel != null)
                {
                    mats[materialId] = emissionMaterial;
                }
            }
            else
            {
                if (nestedModel != null)
                {
                    mats[materialId] = concreteMaterial;
                }
            }
            r.materials = mats;

            // Without a renderer the state is left unchanged, so getPower reports the last state
            // actually applied.
            currentPowerState = newPowerState;
        }
    }

    public bool getPower()
    {
        return currentPowerState;
    }
}
