/*
 * On the player's first entry, this starts the attached movie player. Each frame it then fades the
 * movie's tint alpha and audio volume in and out over fractions of the movie's length. Once
 * playback passes the end, it destroys the object.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MoviePlayer))]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("GALLARIX/Other/Movie Trigger")]
[RequireComponent(typeof(BoxCollider))]
public class MovieTrigger : MonoBehaviour {
	public Material material;

	private MoviePlayer moviePlayer;
	private AudioSource audioSource;
	private bool activated;

	[Range(0f, 1f)]
	public float movieFadeIn = 0.1f;
	[Range(0f, 1f)]
	public float movieFadeOut = 0.9f;
	[Range(0f, 1f)]
	public float movieTransparency = 0.6f;

	void Awake ()
	{
		moviePlayer = GetComponent<MoviePlayer>();
		audioSource = GetComponent<AudioSource>();
			
		// Create material
		if (material == null)
		{
			// With no material assigned, an additive particle shader with zero tint alpha is used,
			// so the movie starts invisible.
			material = new Material(Shader.Find("Particles/Additive"));
			material.SetColor("_TintColor", new Color(1f, 1f, 1f, 0f));
		}
		else
		{
			// A given material is copied, so the per-frame tint changes never alter the shared
			// asset.
			material = new Material(material);
		}

		// Set material
		moviePlayer.material = material;

		// Set collider as trigger
		GetComponent<Collider>().isTrigger = true;
	}
	
	void Update ()
	{
		if (activated)
		{
			// This is playback progress as a fraction of length. With fade-in 0.1 and transparency
			// 0.6, at 5% the alpha is 0.6*0.05/0.1 = 0.3 and the volume is 0.5.
			float time = moviePlayer.videoTime / moviePlayer.lengthSeconds;

			if (time < movieFadeIn)
			{
				material.SetColor("_TintColor", new Color(1f, 1f, 1f, movieTransparency * time / movieFadeIn));
				audioSource.volume = time / movieFadeIn;
			}
			else if (time > movieFadeOut)
			{
				// This mirrors the fade-in. At 95% with fade-out 0.9, the factor is 0.05/0.1 =
				// 0.5, giving alpha 0.3 and volume 0.5. Between the two thresholds nothing is
				// reset, so the last values remain.
				material.SetColor("_TintColor", new Color(1f, 1f, 1f, movieTransparency * (1f - time) / (1f - movieFadeOut)));
				audioSource.volume = (1f - time) / (1f - movieFadeOut);
			}

			// The tint is cleared before destruction so no frame shows a leftover image.
			if (time > 1f)
			{
				material.SetColor("_TintColor", new Color(1f, 1f, 1f, 0f));
				Destroy(gameObject);
			}
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if (!activated && col.CompareTag("Player"))
		{
			moviePlayer.play = true;
			activated = true;
		}
	}
}
