// Stand-in for the MP movie player plug-in: a loaded movie has no frames, so it is blank and ends as soon as it plays.
using UnityEngine;

public class MoviePlayerBase : MonoBehaviour
{
	public enum ScreenMode
	{
		Crop,
		Fill,
		Stretch
	}

	public bool play;
	public bool drawToScreen;
	public Material material;
	public ScreenMode screenMode;
	public Rect customScreenRect;
	public float videoTime;
	public float lengthSeconds;

	private void Update()
	{
		if (!play) return;
		videoTime += Time.deltaTime;
		if (videoTime > lengthSeconds)
			play = false;
	}
}

public class MoviePlayer : MoviePlayerBase
{
	public TextAsset source;

	public void Load(TextAsset movie)
	{
		source = movie;
		videoTime = 0f;
		lengthSeconds = 0f;
	}
}
