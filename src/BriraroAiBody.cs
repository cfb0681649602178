/*
 * Runs an enemy's body: the limb physics, the material effects, stuns and death. At Start it can
 * swap in a pumpkin head. It then collects the colliders and rigidbodies of the body parts and
 * caches the shader property IDs. Each Update moves the stun flag into its last-frame slot. It
 * then writes the pickup and hotswitch highlight levels into every renderer's material, or resets
 * the material when no effect is running, and decays both levels. Death always ends in Kill, which
 * is reached directly, through Explode, or one physics step later through KillOnNextFixedUpdate.
 * Kill disables this component, so Update and FixedUpdate stop.
 */
using System.Collections.Generic;
using UnityEngine;

public class BriraroAiBody : MonoBehaviour
{
	public BriraroAiController controller;

	public BriraroAiBodyPart head;

	public List<RendererWrapper> meshRenderers = new List<RendererWrapper>();

	public List<Collider> LimbColliders = new List<Collider>();

	public List<Rigidbody> LimbRigidbodies = new List<Rigidbody>();

	public BriraroAiAnimator animator;

	public BodyMeshCutter bodyMeshCutter;

	public Material EnemyMaterial;

	public Material EnemyMaterialDead;

	public Material CivilianMaterial;

	public GameObject stunImpactParticles;

	public bool beingKilled;

	public bool stunnedThisFrame;

	/// <summary>
	/// Update copies stunnedThisFrame here before clearing it, so this reports whether Stun ran
	/// since the previous Update.
	/// </summary>
	private bool stunnedLastFrame;

	public bool HasEverBeenStunned;

	private float pickupEffectIntensity;

	private float hotswitchEffectIntensity;

	public float visibility;

	private float visibilityCurrent;

	private float visibilityDest;

	public bool VisibleOnMove;

	public GameObject SFXShatteringSound;

	public GameObject SFXStunningSound;

	[Header("CustomHeads")]
	public GameObject PumpkinHeadPrefab;

	private int focusMaterialValueHandle;

	private int phaseMaterialValueHandle;

	private int hotswitchMaterialValueHandle;

	private EnemySpawnEffect enemySpawnEffect;

	private MaterialSwitchEffectManager materialSwitchManager;

	/// <summary>
	/// A realtime timestamp. Stun stays silent until it has passed, so the stun sound plays at most
	/// once per 0.25 s of real time.
	/// </summary>
	private float stunSoundRest;

	private bool killOnNextFixedUpdate;

	public bool StunnedLastFrame
	{
		get
		{
			return stunnedLastFrame;
		}
		set
		{
			stunnedLastFrame = value;
		}
	}

	private void Start()
	{
		if (GameplayModifiers.CURRENT.Pumpkins)
		{
			ReplaceHead(PumpkinHeadPrefab);
		}
		// Every active BriraroAiBodyPart on this object or below adds all of its colliders and
		// rigidbodies to the lists. These are appended after any entries already set in the
		// inspector.
		for (int i = 0; i < base.gameObject.GetComponentsInChildren<BriraroAiBodyPart>().Length; i++)
		{
			BriraroAiBodyPart bodyPart = base.gameObject.GetComponentsInChildren<BriraroAiBodyPart>()[i];
			LimbColliders.AddRange(bodyPart.GetComponents<Collider>());
			LimbRigidbodies.AddRange(bodyPart.GetComponents<Rigidbody>());
		}
		for (int j = 0; j < LimbColliders.Count; j++)
		{
			Collider collider = LimbColliders[j];
			if (collider != null)
			{
				collider.enabled = true;
			}
		}
		for (int k = 0; k < LimbRigidbodies.Count; k++)
		{
			Rigidbody rigidbody = LimbRigidbodies[k];
			rigidbody.interpolation = RigidbodyInterpolation.None;
			rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		}
		visibilityCurrent = -0f;
		visibilityDest = 1f;
		// A custom head, whether ReplaceHead added it above or it was set on the head part
		// beforehand, takes the place of the head's own collider.
		if (head.CustomHead != null)
		{
			head.GetComponent<Collider>().enabled = false;
		}
		// IDs are cached once so that the per-frame SetFloat calls avoid string lookups.
		focusMaterialValueHandle = Shader.PropertyToID("_Focus");
		hotswitchMaterialValueHandle = Shader.PropertyToID("_HotswitchFocus");
		phaseMaterialValueHandle = Shader.PropertyToID("_Phase");
		enemySpawnEffect = GetComponent<EnemySpawnEffect>();
		materialSwitchManager = GetComponent<MaterialSwitchEffectManager>();
	}

	/// <summary>
	/// Meant to be called every frame the highlight should show. Update takes away 2 per second, so
	/// the net gain is 4 per second and the level reaches 1 from 0 in about 0.25 s. Unscaled time
	/// keeps the speed the same in slow motion.
	/// </summary>
	public void AvailablePickupEffectFadeIn()
	{
		pickupEffectIntensity += Time.unscaledDeltaTime * 6f;
		if (pickupEffectIntensity > 1f)
		{
			pickupEffectIntensity = 1f;
		}
	}

	/// <summary>
	/// Falls 2 per unscaled second, clamped at 0. Once the fade-in calls stop, a full level of 1 is
	/// gone in 0.5 s.
	/// </summary>
	public void AvailablePickupEffectFadeOut()
	{
		pickupEffectIntensity -= Time.unscaledDeltaTime * 2f;
		if (pickupEffectIntensity < 0f)
		{
			pickupEffectIntensity = 0f;
		}
	}

	/// <summary>
	/// Same rates and clamping as the pickup fade-in, for the hotswitch highlight.
	/// </summary>
	public void AvailableHotswitchEffectFadeIn()
	{
		hotswitchEffectIntensity += Time.unscaledDeltaTime * 6f;
		if (hotswitchEffectIntensity > 1f)
		{
			hotswitchEffectIntensity = 1f;
		}
	}

	public void AvailableHotswitchEffectFadeOut()
	{
		hotswitchEffectIntensity -= Time.unscaledDeltaTime * 2f;
		if (hotswitchEffectIntensity < 0f)
		{
			hotswitchEffectIntensity = 0f;
		}
	}

	private void Update()
	{
		stunnedLastFrame = stunnedThisFrame;
		stunnedThisFrame = false;
		for (int i = 0; i < meshRenderers.Count; i++)
		{
			RendererWrapper rendererWrapper = meshRenderers[i];
			if (rendererWrapper != null)
			{
				// Properties are written only while some effect is live: a highlight above zero, a
				// running spawn effect, or a material switch. Otherwise the wrapper's material is
				// reset.
				if (pickupEffectIntensity > 0f || hotswitchEffectIntensity > 0f || enemySpawnEffect.SpawnEffectsCount > 0 || materialSwitchManager.IsSwitchingEffect)
				{
					rendererWrapper.material.SetFloat(focusMaterialValueHandle, pickupEffectIntensity);
					rendererWrapper.material.SetFloat(hotswitchMaterialValueHandle, hotswitchEffectIntensity);
				}
				else
				{
					rendererWrapper.material.Reset();
				}
			}
		}
		// Decay runs every frame, so a highlight holds only while its fade-in is called each
		// frame.
		AvailablePickupEffectFadeOut();
		AvailableHotswitchEffectFadeOut();
		if (GameplayModifiers.CURRENT.EnemiesVisibleOnlyOnMove)
		{
			// Phase is half the gap between the timescale and its minimum. With timeScale 1 and
			// minTimescale 0.1 it is 0.45, so shadows are on. Shadows turn off once the timescale
			// is within 0.2 of the minimum.
			float num = (Time.timeScale - TimeControl.Instance.minTimescale) * 0.5f;
			for (int j = 0; j < meshRenderers.Count; j++)
			{
				RendererWrapper rendererWrapper2 = meshRenderers[j];
				rendererWrapper2.castShadows = num > 0.1f;
				rendererWrapper2.material.SetFloat(phaseMaterialValueHandle, num);
			}
		}
	}

	public void SetMaterial(Material m)
	{
		for (int i = 0; i < meshRenderers.Count; i++)
		{
			RendererWrapper rendererWrapper = meshRenderers[i];
			rendererWrapper.GetComponent<Renderer>().materials[0] = m;
			rendererWrapper.GetComponent<Renderer>().material = m;
		}
	}

	public void SetMaterialToDead()
	{
		for (int i = 0; i < meshRenderers.Count; i++)
		{
			RendererWrapper rendererWrapper = meshRenderers[i];
		}
	}

	/// <summary>
	/// Kinematic limbs are skipped; only dynamic rigidbodies have their motion zeroed.
	/// </summary>
	public void ResetVelocities()
	{
		for (int i = 0; i < LimbRigidbodies.Count; i++)
		{
			Rigidbody rigidbody = LimbRigidbodies[i];
			Rigidbody rigidbody2 = rigidbody;
			if (!rigidbody2.isKinematic)
			{
				rigidbody2.velocity = Vector3.zero;
				rigidbody2.angularVelocity = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// The colliders are destroyed but stay in LimbColliders. Unity compares destroyed objects
	/// equal to null.
	/// </summary>
	public void RemoveAllColliders()
	{
		for (int i = 0; i < LimbColliders.Count; i++)
		{
			Collider obj = LimbColliders[i];
			Object.Destroy(obj);
		}
	}

	/// <summary>
	/// Kill runs first. Then the head shatters and the explosion force is set before every part is
	/// cut. Each part has a 90% chance of ShatterOnNormalSurfaceHit and otherwise uses Shatter, and
	/// it is passed !IsCivilian as its third argument.
	/// </summary>
	public void Explode()
	{
		Kill();
		bodyMeshCutter.GetBodyPart(BodyMeshCutter.BodyPart.Head).RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, true, 0f);
		bodyMeshCutter.ExplosionForce = 1000f;
		List<BodyPartMeshCutter> list = bodyMeshCutter.bodyPartMeshCutters;
		for (int i = 0; i < list.Count; i++)
		{
			BodyPartMeshCutter bodyPartMeshCutter = list[i];
			bodyPartMeshCutter.RemoveBodyPart((Random.value <= 0.9f) ? BodyPartMeshCutter.CutMode.ShatterOnNormalSurfaceHit : BodyPartMeshCutter.CutMode.Shatter, true, !controller.IsCivilian(), 0f);
		}
		if (animator != null)
		{
			animator.Kill(0f);
		}
	}

	/// <summary>
	/// Plays the rate-limited stun sound, sets both stun flags, and passes the direction to the
	/// controller. It then zeroes _Focus on every wrapped material.
	/// </summary>
	public void Stun(Vector3 direction)
	{
		if (stunSoundRest < Time.realtimeSinceStartup)
		{
			AudioManager.Instance.PlaySound(SFXStunningSound, base.gameObject.transform.position, 0f, 1);
			stunSoundRest = Time.realtimeSinceStartup + 0.25f;
		}
		stunnedThisFrame = true;
		HasEverBeenStunned = true;
		if (controller != null)
		{
			controller.Stun(direction);
		}
		for (int i = 0; i < meshRenderers.Count; i++)
		{
			RendererWrapper rendererWrapper = meshRenderers[i];
			if (rendererWrapper != null)
			{
				for (int j = 0; j < rendererWrapper.materials.Length; j++)
				{
					MaterialWrapper materialWrapper = rendererWrapper.materials[j];
					materialWrapper.SetFloat("_Focus", 0f);
				}
			}
		}
		AvailablePickupEffectFadeOut();
	}

	public void KillOnNextFixedUpdate()
	{
		killOnNextFixedUpdate = true;
	}

	/// <summary>
	/// The deferred kill is handled inside a physics step. The flag is cleared first, then the head
	/// shatters, then Kill runs.
	/// </summary>
	public void FixedUpdate()
	{
		if (killOnNextFixedUpdate)
		{
			killOnNextFixedUpdate = false;
			if (head != null)
			{
				head.BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, true, 0f);
			}
			Kill();
		}
	}

	/// <summary>
	/// Reparents the body under Folders.AI and clears both highlights on every material. It calls
	/// controller.Kill only when the controller is not already dead, so a second Kill does not kill
	/// it again.
	/// </summary>
	public void Kill(Collider col = null, Bullet bullet = null)
	{
		base.transform.parent = Folders.AI;
		for (int i = 0; i < meshRenderers.Count; i++)
		{
			RendererWrapper rendererWrapper = meshRenderers[i];
			if (rendererWrapper != null)
			{
				for (int j = 0; j < rendererWrapper.materials.Length; j++)
				{
					MaterialWrapper materialWrapper = rendererWrapper.materials[j];
					materialWrapper.SetFloat("_Focus", 0f);
					materialWrapper.SetFloat("_HotswitchFocus", 0f);
				}
			}
		}
		AvailablePickupEffectFadeOut();
		if (!controller.IsDead)
		{
			controller.Kill(bullet);
		}
		if (SFXShatteringSound != null)
		{
			AudioManager.Instance.PlaySound(SFXShatteringSound, base.transform.position);
		}
		base.enabled = false;
	}

	/// <summary>
	/// The new head is parented at the head part's origin. It is linked both ways with the head and
	/// its mesh cutter, and its renderer joins meshRenderers so the material effects reach it. The
	/// head's collider is turned off.
	/// </summary>
	public void ReplaceHead(GameObject headPrefab)
	{
		GameObject gameObject = Object.Instantiate(headPrefab);
		gameObject.transform.SetParent(head.transform);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		CustomEnemyHead component = gameObject.GetComponent<CustomEnemyHead>();
		head.CustomHead = component;
		head.GetComponent<Collider>().enabled = false;
		head.BodyPartMeshCutter.CustomEnemyHead = component;
		component.Head = head;
		meshRenderers.Add(component.Renderer);
	}
}
