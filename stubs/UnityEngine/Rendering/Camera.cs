// Stand-in for the Unity engine: cameras keep their settings and do the real projection maths; Render draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Cameras store their settings and project between world, viewport and screen using field of
    /// view, aspect and the viewport rect, sized by the screen or the target texture.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public enum RenderingPath { UsePlayerSettings = -1, VertexLit, Forward, DeferredLighting, DeferredShading }

    public class Camera : Behaviour
    {
        float? fixedAspect;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }

        public RenderingPath actualRenderingPath
        {
            // Always Forward here; Unity reports the path actually in use.
            get { return RenderingPath.Forward; }
        }

        // The enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in EnabledCameras)
                    if (camera.CompareTag("MainCamera")) return camera;
                return null;
            }
        }

        internal static IEnumerable<Camera> EnabledCameras
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                    if (camera.isActiveAndEnabled) yield return camera;
            }
        }

        public int pixelWidth
        {
            get { return Mathf.RoundToInt(rect.width * TargetWidth); }
        }

        public int pixelHeight
        {
            get { return Mathf.RoundToInt(rect.height * TargetHeight); }
        }

        int TargetWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        int TargetHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return fixedAspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { fixedAspect = value; }
        }

        public void Render()
        {
        }

        public bool RenderToCubemap(Cubemap cubemap)
        {
            // Reports success without rendering anything; in Unity the result tells whether
            // rendering succeeded.
            return true;
        }

        // Half the view's width and height at the given distance in front of the camera.
        Vector2 HalfExtent(float distance)
        {
            float half = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(half * aspect, half);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtent(local.z);
            return new Vector3(0.5f + local.x / half.x * 0.5f, 0.5f + local.y / half.y * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = WorldToViewportPoint(position);
            return new Vector3(rect.x * TargetWidth + view.x * pixelWidth, rect.y * TargetHeight + view.y * pixelHeight, view.z);
        }

        Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtent(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(start, start - transform.position);
        }
    }
}
