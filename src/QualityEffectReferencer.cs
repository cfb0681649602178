/*
 * Holds references to four effect components and exposes the instance that last ran Awake through
 * the static Instance field.
 */
using UnityEngine;

public class QualityEffectReferencer : MonoBehaviour
{
	public MonoBehaviour AAEffectComponent;
	public MonoBehaviour GammaEffectComponent;
	public MonoBehaviour ChromaticAberrationEffect;
	public MonoBehaviour BlitRenderTextureEffect;

	public static QualityEffectReferencer Instance = null;
	void Awake()
	{
		Instance = this;
	}

	// Update is called once per frame
	void Update()
	{
	}
}
