/*
 * Each frame builds a perspective matrix from CustomFOV and the main camera's aspect and clip
 * planes, then publishes it as a global shader matrix. Start caches the property ID and the OpenGL
 * check that Update relies on.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class CustomProjectionMatrix : MonoBehaviour
{
    private void Start()
    {
        this.isOpenGL = SystemInfo.graphicsDeviceVersion.StartsWith("OpenGL");
        this._CustomProjectionMatrixID = Shader.PropertyToID("_CustomProjectionMatrix");
    }

    private void Update()
    {
        if (Camera.main == null)
        {
            return;
        }
        if (this.isOpenGL)
        {
            this.customProjection = Matrix4x4.Perspective(this.CustomFOV, Camera.main.aspect, Camera.main.nearClipPlane, Camera.main.farClipPlane);
        }
        else
        {
            // Negating both FOV and aspect leaves the x scale unchanged and negates the y scale,
            // so non-OpenGL devices get a vertically flipped projection.
            this.customProjection = Matrix4x4.Perspective(-this.CustomFOV, -Camera.main.aspect, Camera.main.nearClipPlane, Camera.main.farClipPlane);
        }
        Shader.SetGlobalMatrix(this._CustomProjectionMatrixID, this.customProjection);
    }

    private Matrix4x4 customProjection;

    private bool isOpenGL;

    private int _CustomProjectionMatrixID;

    public float CustomFOV = 20f;

    private string graphicsDeviceString = string.Empty;
}
