/*
 * Once the player enters the box trigger, a texture is drawn over the screen from OnGUI. After
 * lifetime seconds pass, the object is destroyed. screenMode decides how the texture is fitted to
 * the screen.
 */
using UnityEngine;

[AddComponentMenu("GALLARIX/Other/Image Trigger")]
[RequireComponent(typeof(BoxCollider))]
public class ImageTrigger : MonoBehaviour {
	public Texture2D texture;
	public Material material;
	public ImageScreenMode screenMode;

	private bool activated;
	private float timer;

	public float lifetime = 0.5f;
	public bool unscaledDelta = true;

	void Awake()
	{
		// The required BoxCollider is made a trigger so that OnTriggerEnter fires.
		GetComponent<Collider>().isTrigger = true;
	}

	void Update()
	{
		if (activated)
		{
			// Unscaled time keeps the timer running while the timescale is zero. Otherwise the
			// else branch adds scaled deltaTime.
			if (unscaledDelta)
				timer += Time.unscaledDeltaTime;
			else
				timer += unscaledDelta ? Time.unscaledDeltaTime : Time.deltaTime; ;

			if (timer > lifetime)
			{
				Destroy(gameObject);
			}
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (!activated && col.CompareTag("Player"))
		{
			activated = true;
		}
	}

	void OnGUI()
	{
		if (activated) DrawImage();
	}

	void DrawImage()
	{
		var rect = new Rect(0f, 0f, Screen.width, Screen.height);
		var textureRatio = (float)texture.width / (float)texture.height;
		var screenRatio = (float)Screen.width / (float)Screen.height;

		switch (screenMode)
		{
			case ImageScreenMode.Crop:
				// One side shrinks so the whole texture fits with its aspect kept. For a 1600x900
				// screen (ratio 1.78) and a 2:1 texture, the height becomes round(1600/2) = 800,
				// then the image is centered at y = 50.
				if (screenRatio < textureRatio)
				{
					rect.height = Mathf.Round(rect.width / textureRatio);
				}
				else
				{
					rect.width = Mathf.Round(rect.height * textureRatio);
				}
				goto case ImageScreenMode.Stretch;
			case ImageScreenMode.Fill:
				// One side grows so the texture covers the screen. In the same example the width
				// becomes round(900*2) = 1800, centered at x = -100.
				if (screenRatio < textureRatio)
				{
					rect.width = Mathf.Round(Screen.height * textureRatio);
				}
				else
				{
					rect.height = Mathf.Round(Screen.width / textureRatio);
				}
				goto case ImageScreenMode.Stretch;
			// Crop and Fill fall through to here to be centered. Stretch itself keeps the
			// full-screen rect.
			case ImageScreenMode.Stretch:
				rect.x = Mathf.Round((Screen.width - rect.width) / 2);
				rect.y = Mathf.Round((Screen.height - rect.height) / 2);
				break;
			case ImageScreenMode.CustomRect:
				break;
		}

		var e = Event.current;
		// Drawing happens only on repaint, or when there is no current event, because OnGUI runs
		// several times per frame.
		if (e == null || e.type == EventType.Repaint)
			Graphics.DrawTexture(rect, texture, material);
	}
}
