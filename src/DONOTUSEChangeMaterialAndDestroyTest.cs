/*
 * Counts time down in unscaled seconds. When it drops below zero, it either destroys the whole
 * object or deactivates it; deactivation also stops and hides the child particle systems and then
 * removes this component.
 */
using UnityEngine;

public class DONOTUSEChangeMaterialAndDestroyTest : MonoBehaviour
{
	private float originalTime;

	private bool inited;

	public float time = 0.1f;

	public bool playSound = true;

	public bool dontDestroy = true;

	private void Start()
	{
		Debug.Log("DO NOT USE THIS");
	}

	private void OnEnable()
	{
		if (!inited)
		{
			originalTime = time;
		}
		else
		{
			time = originalTime;
		}
	}

	private void Update()
	{
		time -= Time.unscaledDeltaTime;
		if (!(time < 0f))
		{
			return;
		}
		if (dontDestroy)
		{
			StartDeactivation();
			return;
		}
		Object.Destroy(base.gameObject);
	}

	public void StartDeactivation()
	{
		// A zero-delay Invoke defers OnDeactivate rather than calling it directly.
		Invoke("OnDeactivate", 0f);
	}

	private void OnDeactivate()
	{
		base.gameObject.SetActive(value: false);
		// Only direct children are scanned. Each particle system is stopped, rewound and cleared
		// with its children, and its renderer is disabled.
		foreach (Transform item in base.transform)
		{
			if ((bool)item.GetComponent<ParticleSystem>())
			{
				item.GetComponent<ParticleSystem>().Stop();
				item.GetComponent<ParticleSystem>().time = 0f;
				item.GetComponent<ParticleSystem>().Clear(withChildren: true);
				item.GetComponent<ParticleSystem>().GetComponent<Renderer>().enabled = false;
			}
		}
		Object.Destroy(this);
	}
}
