/*
 * Animates one body part's spawn or despawn shader effect through a RendererWrapper, creating the
 * wrapper on the first Renderer found if none exists. After Delay seconds of scaled time, Play
 * sets the starting material values. Then, in unscaled time, _ColorSwap ramps up once TimeOffset
 * has passed. After one more second the material is reset, a reversed run also hides the renderer,
 * and the parent's SpawnEffectsCount is decremented before the component removes itself.
 */
using UnityEngine;

public class EnemyBodyPartSpawnEffect : MonoBehaviour
{
	private RendererWrapper renderer;

	private float elapsedTime;

	private float effectTime = 1f;

	public float TimeOffset = 0.1f;

	public float Delay;

	private bool started;

	public bool reversed;

	public EnemySpawnEffect Parent;

	private void Start()
	{
		renderer = base.gameObject.FindComponent(typeof(RendererWrapper)) as RendererWrapper;
		if (renderer == null)
		{
			Renderer baseRenderer = base.gameObject.FindComponent(typeof(Renderer)) as Renderer;
			this.renderer = baseRenderer.gameObject.AddComponent<RendererWrapper>();
			this.renderer.Renderer = baseRenderer;
			this.renderer.Init();
		}
		if (Delay == 0f)
		{
			Play();
		}
	}

	private void Update()
	{
		if (!started)
		{
			Delay -= Time.deltaTime;
			if (Delay <= 0f)
			{
				Play();
			}
		}
		if (!started)
		{
			return;
		}
		elapsedTime += Time.unscaledDeltaTime;
		if (elapsedTime >= TimeOffset + effectTime)
		{
			if (reversed)
			{
				renderer.material.Reset();
				renderer.enabled = false;
			}
			else
			{
				renderer.material.Reset();
			}
			if (Parent != null)
			{
				Parent.SpawnEffectsCount--;
			}
			Object.Destroy(this);
		}
		else if (elapsedTime > TimeOffset)
		{
			// The ramp peaks at 1.1 rather than 1: half a second past TimeOffset gives 0.5 × 1.1 =
			// 0.55.
			renderer.material.SetFloat("_ColorSwap", (elapsedTime - TimeOffset) / effectTime * 1.1f);
		}
	}

	private void Play()
	{
		started = true;
		if (!reversed)
		{
			renderer.enabled = true;
			renderer.material.SetFloat("_Cutoff", 1f);
			renderer.material.SetFloat("_ColorSwapFlag", 1f);
			renderer.material.SetFloat("_ColorSwap", 0f);
		}
		else
		{
			renderer.material.SetFloat("_Cutoff", 1f);
			renderer.material.SetFloat("_ColorSwapFlag", 0f);
			renderer.material.SetFloat("_ColorSwap", 0f);
		}
	}
}
