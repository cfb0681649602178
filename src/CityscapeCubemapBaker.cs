using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode] // make activatable in the inspector
public class CityscapeCubemapBaker : MonoBehaviour
{
    private Camera cubemapCamera;

    public GameObject zaslepkaHoryzontu;

    public CubemappingCamera[] cameras;

    private bool zaslepkaHoryzontuOriginalState;

    // Shows the horizon cover and renders the cubemap from different locations back to textures.
    public void RenderCubemaps()
    {
        // RequireComponent ensures this Camera exists.
        cubemapCamera = gameObject.GetComponent<Camera>();

        // hide extra stuff
        foreach (CubemappingCamera cubeCam in cameras)
        {
            if (cubeCam != null)
            {
                cubeCam.hideHidable();
            }
        }

        if (zaslepkaHoryzontu != null)
        {
            // The active state is saved so it can be restored after baking. It is only saved when
            // a cover is assigned.
            zaslepkaHoryzontuOriginalState = zaslepkaHoryzontu.active;
            zaslepkaHoryzontu.SetActive(true);
        }


        // iterate over an array containing instances of CubemappingCamera
        // set position and rotation of the ramp camera at the position and rotation of cityscape cubemap camera
        // point camera to its cubemap, render it to cubemap
        foreach (CubemappingCamera cubeCam in cameras)
        {
            // hide extra stuff
            if (cubeCam != null)
            {
                cubeCam.hideHidable();

                // uses transform of the gameobject CubemappingCamera is attached to
                cubemapCamera.transform.position = cubeCam.transform.position;
                cubemapCamera.transform.rotation = cubeCam.transform.rotation;

                if (zaslepkaHoryzontu != null)
                {
                    // The cover follows each bake position so it surrounds every capture point.
                    zaslepkaHoryzontu.transform.position = cubeCam.transform.position;
                }
                // Writes into cubeCam.cube.
                cubemapCamera.GetComponent<Camera>().RenderToCubemap(cubeCam.cube);

                // re-shows everything previously hidden
                cubeCam.showHidable();

            }
        }



        if (zaslepkaHoryzontu != null)
        {
            zaslepkaHoryzontu.SetActive(zaslepkaHoryzontuOriginalState);
        }
    }




}
