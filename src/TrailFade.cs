/*
 * This keeps the trail's initial tint RGB while driving its alpha down linearly over fadeTime
 * seconds from spawn. After that it removes the TrailRenderer and disables itself. Without a
 * TrailRenderer, the component destroys itself in Awake.
 */
using UnityEngine;

public class TrailFade : MonoBehaviour
{

	private TrailRenderer trailRenderer;
	private float spawnTime;
	private Color initialColor;

	public float fadeTime = 0.2f;

	// Use this for initialization
	void Awake()
	{
		trailRenderer = gameObject.GetComponent<TrailRenderer>();

		if (trailRenderer == null)
		{
			Debug.Log("Nothing to do here");
			Destroy(this);
		}
		else
		{
			initialColor = trailRenderer.material.GetColor("_TintColor");
		}
		spawnTime = Time.time;
	}

	// Update is called once per frame
	void Update()
	{
		if (trailRenderer != null)
		{
			// The alpha is 1 minus the elapsed fraction, e.g. fadeTime 0.2 with 0.05 s elapsed
			// gives 0.75.
			trailRenderer.material.SetColor("_TintColor", new Color(initialColor.r, initialColor.g, initialColor.b, 1 - ((Time.time - spawnTime) / (fadeTime))));

			if (Time.time - spawnTime > fadeTime)
			{
				Destroy(trailRenderer);
				this.enabled = false;
			}
		}
	}
}
