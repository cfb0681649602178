/*
 * Tweens fadeState linearly to 1.01 over one second, and each frame copies it into _Phase on the
 * renderer's first material.
 */
using Holoville.HOTween;
using UnityEngine;

public class EnemyDeathEffect : MonoBehaviour
{
	public float fadeState;

	private float fadeTime = 1f;

	private void Start()
	{
		HOTween.To(this, fadeTime, new TweenParms().Prop("fadeState", 1.01f).UpdateType(UpdateType.Update).Ease(EaseType.Linear)
			.AutoKill(isActive: true));
	}

	public void SetFadeTimeQuicker()
	{
	}

	private void Update()
	{
		base.GetComponent<Renderer>().materials[0].SetFloat("_Phase", fadeState);
	}
}
