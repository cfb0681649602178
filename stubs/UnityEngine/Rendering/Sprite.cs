// Stand-in for the Unity engine: a sprite (art is a blank placeholder).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
