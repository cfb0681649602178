/*
 * This scene component holds particle-related prefabs and materials, and provides a static entry
 * point for spawning pooled particle effects. Awake publishes the instance through CURRENT. Start
 * clears the shared light list and loads a replacement light prefab from Resources.
 * InstantiateParticles takes an object from the pool or instantiates a new one, resets its direct
 * children's lights, particle systems and grow effects, activates it, and then starts the pooled
 * object's recording. Spawning is refused once lightsCount exceeds the debug limit.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using UnityEngine;

public class StaticParticles : MonoBehaviour
{
	public GameObject BlackCrystalShatterParticles;
	public GameObject SpawnEffectPrefab;
	public AnimHDRPhaseDefault AnimHDRPhaseDefault = new AnimHDRPhaseDefault();
	public Material GlitchDisappearMaterial;
	public List<GameObject> BulletFragmentPrefabs = new List<GameObject>();
	public GameObject GlassShatterParticles;
	/// <summary>
	/// This points to the last instance whose Awake ran.
	/// </summary>
	public static StaticParticles CURRENT;
	public GameObject ParticleDisappearSound;
	public static int particlesCount = 0;
	public static int lightsCount = 0;

	private float initLightRange = 0;
	/// <summary>
	/// These lists are static, so they outlive any single instance. Each instance's Start empties
	/// ParticleLights.
	/// </summary>
	public static List<Light> ParticleLights = new List<Light>();
	public static float maxLightPairingDistance = 0.5f;
	public static List<OptimisablePair> LightPairs = new List<OptimisablePair>();

	private static GameObject ReplacementLightPrefab = null;

	/// <summary>
	/// One copy of each prefab in BulletFragmentPrefabs is spawned at the given transform's
	/// position and rotation, in list order. An empty list yields an empty result.
	/// </summary>
	public List<GameObject> InstantiateBulletFragments(Transform transform)
	{
		var fragments = new List<GameObject>();

		for (int i = 0; i < BulletFragmentPrefabs.Count; i++)
		{
			var prefab = BulletFragmentPrefabs[i];
			var fragment = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
			fragments.Add(fragment);
		}

		return fragments;
	}

	void Awake()
	{
		CURRENT = this;
	}

	void Start()
	{
		ParticleLights.Clear();
		ReplacementLightPrefab = Resources.Load("Particle Emitters/ReplacementLight") as GameObject;
	}

	public static GameObject InstantiateParticles(GameObject ParticlesPrefab, Vector3 Position, Quaternion Rotation, Transform Parent = null)
	{
		// A null result means the light limit stopped the spawn.
		GameObject go = InstantiateParticlesInternal(ParticlesPrefab, Position, Rotation, Parent);
		if (go == null)
		{
			return null;
		}
		// This expects a PoolableObject on the spawned object. Recording starts only on this path,
		// not when InstantiateParticlesInternal is called directly.
		PoolableObject poolable = go.GetComponent<PoolableObject>();
		poolable.StartRecording();
		return go;
	}

	public static GameObject InstantiateParticlesInternal(GameObject ParticlesPrefab, Vector3 Position, Quaternion Rotation, Transform Parent = null)
	{
		// The comparison is strictly greater, so spawning still proceeds when lightsCount equals
		// the limit.
		if (lightsCount > MainDebug.maxParticleLights)
		{
			return null;
		}

		// A pooled instance is reused when available. Otherwise a fresh copy of the prefab is
		// made.
		GameObject part = PoolerScript.Instance.GetObject(ParticlesPrefab);
		if (part == null)
		{
			part = GameObject.Instantiate(ParticlesPrefab);
		}

		part.transform.position = Position;
		part.transform.rotation = Rotation;

		// Iterating a Transform visits only direct children, so deeper descendants are not reset.
		foreach (Transform child in part.transform)
		{

#pragma warning disable 0618
			if (child.GetComponent<Light>())
			{
				child.gameObject.SetActive(true);
			}
#pragma warning restore 0618

			if (child.GetComponent<ParticleSystem>() != null)
			{
				var ps = child.GetComponent<ParticleSystem>();
				ps.GetComponent<Renderer>().enabled = true;
				// Rewinding and clearing removes particles left from a previous use before
				// replaying, and the renderer is re-enabled first.
				ps.time = 0;
				ps.Clear();
				ps.Play();
			}
			var grow = child.GetComponent<GrowToTargetScale>();
			if (grow != null)
			{
				grow.Restart();
			}
		}

		// The object is activated last, after its position and children are reset.
		part.SetActive(true);
		return part;
	}

	void Update()
	{
	}

	/// <summary>
	/// This pairs two lights with a distance between them, as stored in the static LightPairs list.
	/// </summary>
	public struct OptimisablePair
	{
		public float distance;
		public Light one;
		public Light two;

		public OptimisablePair(float d, Light l1, Light l2)
		{
			one = l1;
			two = l2;
			distance = d;
		}
	}
}
