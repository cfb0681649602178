// Stand-in for Unity's Standard Assets image effects: camera components that draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Antialiasing : MonoBehaviour
	{
	}

	public class DepthOfField : MonoBehaviour
	{
	}
}
