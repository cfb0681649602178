/*
 * Swaps in the fadeable bullet material from Resources. After fadeDelay, it fades white alpha to
 * zero over fadeTime and then destroys the object. With the defaults, alpha is 0.5 at 0.425 s.
 */
using UnityEngine;

public class FadeAndDestroyBullet : MonoBehaviour
{
	public float startTime;

	public float fadeDelay = 0.25f;

	public float fadeTime = 0.35f;

	private void Start()
	{
		startTime = Time.time;
		base.gameObject.GetComponent<Renderer>().material = Resources.Load("Materials/BulletMaterialFadeable") as Material;
	}

	private void Update()
	{
		if (Time.time - startTime > fadeDelay)
		{
			float num = (Time.time - startTime - fadeDelay) / fadeTime;
			base.gameObject.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 1f - num));
			if (num > 1f)
			{
				Object.Destroy(base.gameObject);
			}
		}
	}
}
