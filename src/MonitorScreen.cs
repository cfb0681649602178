/*
 * Replaces the mesh's second material with tvMat once delay, counted down in unscaled time,
 * reaches zero; the default of float.MaxValue keeps it waiting until a lower delay is set.
 */
using UnityEngine;

public class MonitorScreen : MonoBehaviour
{
    public bool activated;
    public Material tvMat;

    public float delay = float.MaxValue;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        delay -= Time.unscaledDeltaTime;
        if (delay <= 0 && activated == false)
        {
            activated = true;
            // The materials getter returns a copy of the array, so the edited array must be
            // assigned back; the mesh needs at least two materials.
            Material[] materials = gameObject.GetComponent<MeshRenderer>().materials;
            materials[1] = tvMat;
            gameObject.GetComponent<MeshRenderer>().materials = materials;
        }

    }
}
