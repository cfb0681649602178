/*
 * Sets the float properties _Hover and _HoverAvailable to 1 or 0 on one material of
 * gameObjectToHover's renderer. Start caches that material, so calls made before Start leave it
 * unchanged. Hover is ignored while photo mode is active; HoverAvailable applies in any mode.
 */
using UnityEngine;

public class Hoverer : MonoBehaviour
{
    public GameObject gameObjectToHover;
    public int hoverableMaterialID;
    Material hoverableMaterial;


    public void Hover(bool desiredState = true)
    {
        if (CameraManager.Instance.IsPhotoModeActive())
        {
            return;
        }
        float target = 0;
        if (desiredState)
        {
            target = 1;
        }
        if (hoverableMaterial != null)
        {
            hoverableMaterial.SetFloat("_Hover", target);
        }
    }

    public void HoverAvailable(bool desiredState = true)
    {
        float target = 0;
        if (desiredState)
        {
            target = 1;
        }
        if (hoverableMaterial != null)
        {
            hoverableMaterial.SetFloat("_HoverAvailable", target);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Renderer.materials returns this renderer's own material instances, so changes stay on
        // this object; hoverableMaterialID must index into that array.
        hoverableMaterial = gameObjectToHover.GetComponent<Renderer>().materials[hoverableMaterialID];

    }

    // Update is called once per frame
    void Update()
    {
    }
}
