// Stand-in for the Camera Path plug-in: a path holds no points, so an animation along it ends on the frame after Play.
using UnityEngine;

public class CameraPathPoint : MonoBehaviour
{
}

public class CameraPathAnimator : MonoBehaviour
{
	public bool isPlaying;

	public void Play()
	{
		isPlaying = true;
	}

	private void Update()
	{
		isPlaying = false;
	}
}
