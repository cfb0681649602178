/*
 * Flashes a camera glow on hits through a static instance set in Awake. Hit sets the tint to 0.4 ×
 * power. Update fades it linearly to zero over half a second of real time, then sets the tint to
 * black and stops animating. The GlowEffect is looked up on the standard camera, and looked up
 * again whenever it is missing.
 */
using System;
using UnityEngine;

public class GlowHitter : MonoBehaviour
{
	private static GlowHitter THIS;

	private float LastHit = -1000f;

	private float Duration = 0.5f;

	private float maxglowvalue = 0.2f;

	private GlowEffect glowEffect;

	private GlowEffect glowEffectOculusLeft;

	private GlowEffect glowEffectOculusRight;

	private bool animating;

	private void Awake()
	{
		THIS = this;
	}

	private void Start()
	{
		LookupEffects();
	}

	private static void LookupEffects()
	{
		try
		{
			Camera standardCamera = CameraManager.Instance.StandardCamera;
			if (standardCamera != null)
			{
				THIS.glowEffect = standardCamera.GetComponent<GlowEffect>();
			}
		}
		catch (NullReferenceException)
		{
			THIS.glowEffect = null;
		}
	}

	public static void Hit(float power)
	{
		THIS.animating = true;
		THIS.LastHit = Time.realtimeSinceStartup;
		THIS.maxglowvalue = 0.4f * power;
		float maxglowvalue = THIS.maxglowvalue;
		SetGlowEffectColor(new Color(1f * maxglowvalue, 1f * maxglowvalue, 1f * maxglowvalue, 1f * maxglowvalue));
	}

	public static void HitSoftly()
	{
		Hit(0.1f);
	}

	public static void HitVerySoftly()
	{
		Hit(0.05f);
	}

	public static void HitHard()
	{
		Hit(0.2f);
	}

	public static void HitDieHard()
	{
		Hit(0.5f);
	}

	public static void SetGlowEffectColor(Color c)
	{
		if (THIS.glowEffect == null)
		{
			LookupEffects();
		}
		if ((bool)THIS.glowEffect)
		{
			THIS.glowEffect.glowTint = c;
			THIS.glowEffect.enabled = true;
		}
	}

	private void Update()
	{
		if (!animating)
		{
			return;
		}
		if (Time.realtimeSinceStartup - LastHit < Duration)
		{
			// HitHard gives a peak of 0.08, so 0.25 s after the hit the tint is 0.04 with alpha 1.
			float num = (Time.realtimeSinceStartup - LastHit) / Duration;
			num = 1f - num;
			num *= maxglowvalue;
			SetGlowEffectColor(new Color(1f * num, 1f * num, 1f * num, 1f));
		}
		else
		{
			animating = false;
			SetGlowEffectColor(new Color(0f, 0f, 0f, 0f));
		}
	}
}
