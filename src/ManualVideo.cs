/*
 * Makes a 1920×1080 point-filtered texture shown flipped vertically on this renderer, and switches
 * the material tint between black and green so each colour lasts five frames.
 */
using UnityEngine;


public class ManualVideo : MonoBehaviour {
	public Texture2D tex;

	private Renderer renderer;

	int ticks = 5;

	// Use this for initialization
	void Start () {

		tex = new Texture2D(1920, 1080, TextureFormat.BGRA32, false);
		tex.filterMode = FilterMode.Point;
		tex.Apply();

		renderer = GetComponent<Renderer>();
		renderer.material.color = Color.black;
		renderer.material.mainTexture = tex;
		renderer.material.mainTextureScale = new Vector2(1f, -1f);
	}
	// Update is called once per frame
	void Update () {

		// Tick trace from 5: black is set at 5, there are no changes through 1, green is set at 0
		// and ticks returns to 10, then black again at 5.
		if(ticks == 0)
		{
			renderer.material.color = Color.green;
			ticks = 10;
		}

		if(ticks == 5)
		{
			renderer.material.color = Color.black;
		}

		ticks--;
	}
}
