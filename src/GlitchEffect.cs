/*
 * Hit kills any running tween, sets a random distortion of 0.1 to 0.2 and tweens it to zero over
 * 0.2 s. Update writes it to _Distortion on the cached materials.
 */
using Holoville.HOTween;
using UnityEngine;

public class GlitchEffect : MonoBehaviour
{
	private Material[] m;

	private Tweener t;

	public float distortion;

	private void Start()
	{
		foreach (Transform item in base.transform)
		{
			if ((bool)item.gameObject.GetComponent<Renderer>() && item.gameObject.GetComponent<Renderer>().material != null)
			{
				// If several children have renderers, only the last one's materials are kept.
				m = item.gameObject.GetComponent<Renderer>().materials;
			}
		}
	}

	private void Update()
	{
		if (t != null)
		{
			for (int i = 0; i < m.Length; i++)
			{
				m[i].SetFloat("_Distortion", distortion);
			}
		}
	}

	public void Hit()
	{
		if (t != null)
		{
			t.Kill();
		}
		distortion = Random.Range(0.1f, 0.2f);
		t = HOTween.To(this, 0.2f, new TweenParms().Prop("distortion", 0).UpdateType(UpdateType.Update).Ease(EaseType.Linear)
			.AutoKill(isActive: true));
	}
}
