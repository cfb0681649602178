/*
 * Under the deferred lighting path, it copies the camera image into the render texture that was
 * active just before rendering, provided the formats match. In every case it passes the image on
 * to dest. Runs in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CopyToScreenRT : MonoBehaviour
{

    private RenderTexture activeRT;

    void OnPreRender()
    {
        // Captures the current target before rendering so OnRenderImage can copy into it
        // afterwards.
        if (GetComponent<Camera>().actualRenderingPath == RenderingPath.DeferredLighting)
        {
            activeRT = RenderTexture.active;
        }
        else
        {
            activeRT = null;
        }
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (GetComponent<Camera>().actualRenderingPath == RenderingPath.DeferredLighting && activeRT)
        {
            if (src.format == activeRT.format)
            {
                Graphics.Blit(src, activeRT);
            }
            else
            {
                Debug.LogWarning("Cant resolve texture, because of different formats!");
            }
        }
        Graphics.Blit(src, dest);
    }
}
