// Stand-in for the Unity engine: keeps the namespace present until the stand-in's files fill it.
namespace UnityEngine { }
