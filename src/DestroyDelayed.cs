/*
 * Returns a pooled object to PoolerScript when either of two countdowns runs out: one in scaled
 * game time and one in unscaled real time. When the object is pooled, its child particle systems
 * are stopped, cleared and hidden. When it leaves the pool, both countdowns are restored from
 * copies taken on its first exit.
 */
using System;
using UnityEngine;

public class DestroyDelayed : MonoBehaviour, IPoolable
{
	private void Awake()
	{
		this.particles = base.GetComponentsInChildren<ParticleSystem>();
	}

	private void Update()
	{
		this.realTimeDelay -= Time.unscaledDeltaTime;
		this.delay -= Time.deltaTime;
		// Either countdown reaching zero is enough, so the real-time one still returns the object
		// while the timescale is zero.
		if (this.realTimeDelay < 0f || this.delay < 0f)
		{
			PoolerScript.Instance.PoolObject(base.gameObject);
		}
	}

	public void OnPoolEnter()
	{
		if (this.particles == null)
		{
			this.particles = base.GetComponentsInChildren<ParticleSystem>();
		}
		for (int i = 0; i < this.particles.Length; i++)
		{
			ParticleSystem particleSystem = this.particles[i];
			particleSystem.Stop();
			particleSystem.time = 0f;
			particleSystem.Clear(true);
			particleSystem.GetComponent<Renderer>().enabled = false;
		}
	}

	public void OnPoolExit()
	{
		// The first exit stores the inspector values plus 2 to 2.4 seconds, and every later exit
		// reuses them. For example, a delay of 1 becomes a fixed value between 3.0 and 3.4.
		if (!this.delayTweak)
		{
			if (MainDebug.hideUI)
			{
				// With hideUI set, both delays are multiplied by 1000 before they are stored, so 1
				// becomes 1000.
				this.realTimeDelay *= 1000f;
				this.delay *= 1000f;
			}
			this.realTimeDelayCopy = this.realTimeDelay;
			this.delayCopy = this.delay;
			this.realTimeDelayCopy += 2f;
			this.delayCopy += 2f;
			this.realTimeDelayCopy += UnityEngine.Random.Range(0f, 0.4f);
			this.delayCopy += UnityEngine.Random.Range(0f, 0.4f);
			this.delayTweak = true;
		}
		this.realTimeDelay = this.realTimeDelayCopy;
		this.delay = this.delayCopy;
	}

	public bool IsReady()
	{
		return true;
	}

	private float realTimeDelayCopy;

	private float delayCopy;

	private ParticleSystem[] particles;

	private bool delayTweak;

	public float delay = 1f;

	public float realTimeDelay = 3f;
}
