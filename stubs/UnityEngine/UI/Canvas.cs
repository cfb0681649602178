// Stand-in for the Unity engine: the UI canvas, which keeps the camera it is drawn for.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
