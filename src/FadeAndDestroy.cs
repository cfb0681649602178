/*
 * After fadeDelay, sets the material to red with alpha falling linearly over fadeTime, and
 * destroys the object past full fade. For example, fadeTime 0.1 gives alpha 0.5 at 0.05 s.
 */
using UnityEngine;

public class FadeAndDestroy : MonoBehaviour
{
	private float startTime;

	public float fadeDelay;

	public float fadeTime = 0.1f;

	private void Start()
	{
		startTime = Time.time;
	}

	private void Update()
	{
		if (Time.time - startTime > fadeDelay)
		{
			float num = (Time.time - startTime - fadeDelay) / fadeTime;
			base.gameObject.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 0f, 0f, 1f - num));
			if (num > 1f)
			{
				Object.Destroy(base.gameObject);
			}
		}
	}
}
