/*
 * Renders GUIText on the Text layer into a new screen-sized texture. Update does this once when
 * wow is set and stores the result in t. Render aims a temporary camera with a GUILayer at a
 * render texture and reads the pixels back. It then restores the previously active render texture
 * and destroys the camera.
 */
using System;
using UnityEngine;

public class GUITextToTexture : MonoBehaviour
{
    private void Update()
    {
        if (this.wow)
        {
            this.t = GUITextToTexture.Render(this.gt);
            this.wow = false;
        }
    }

    private void OnGUI()
    {
    }

    public static Texture2D Render(Color col)
    {
        RenderTexture active = RenderTexture.active;
        RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 0x20, RenderTextureFormat.ARGB32);
        Camera component = new GameObject("Camera", new Type[]
        {
            typeof(Camera)
        }).GetComponent<Camera>();
        component.gameObject.AddComponent<GUILayer>();
        component.targetTexture = renderTexture;
        // Only the Text layer is drawn, and the GUIText overload moves its object onto that layer
        // first.
        component.cullingMask = 1 << LayerMask.NameToLayer("Text");
        RenderTexture.active = component.targetTexture;
        component.clearFlags = CameraClearFlags.SolidColor;
        // The first pass clears the target to the text's RGB with zero alpha.
        component.backgroundColor = new Color(col.r, col.g, col.b, 0f);
        component.Render();
        component.nearClipPlane = 0f;
        component.farClipPlane = 0f;
        component.clearFlags = CameraClearFlags.Nothing;
        component.Render();
        Texture2D texture2D = new Texture2D(component.targetTexture.width, component.targetTexture.height);
        // ReadPixels copies from RenderTexture.active, so the camera target must be made active
        // before this call.
        texture2D.ReadPixels(new Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), 0, 0);
        texture2D.Apply();
        RenderTexture.active = active;
        UnityEngine.Object.Destroy(component.gameObject);
        return texture2D;
    }

    public static Texture2D Render(GUIText text)
    {
        text.gameObject.layer = LayerMask.NameToLayer("Text");
        return GUITextToTexture.Render(text.color);
    }

    public Texture2D t;

    public GUIText gt;

    public Material mat;

    public bool wow;
}
