/*
 * Holds per-enemy settings placed in the scene and writes them onto a freshly spawned
 * BriraroAiController through Apply, which BriraroAiFactory.SpawnForReal calls right after
 * instantiating. Most numeric settings come with an override flag, so the controller keeps its own
 * default unless the flag is set. Apply first resolves a random weapon choice, then gives the
 * weapon, then applies overrides, spawn-effect settings and the AI archetype.
 */
using UnityEngine;


public class BriraroAiIniter : MonoBehaviour {
	
	public bool StartAware;
	public WeaponSelector Weapon = WeaponSelector.Pistol;
	public AIArchetypeSelector AIArchetype;
	public bool overridePredictiveChance = false;
	/// <summary>
	/// A percentage: Apply divides it by 100, so 75 becomes 0.75.
	/// </summary>
	public int predictiveChance = 75;
	public string SpawnedEnemyName = "Enemy";
  public bool overrideSightDistance = false;
	public float sightDistance = 1999f;
  public bool overrideAttackSpeed = false;
  public float attackSpeed = 0;
  public bool overrideSeekSpeed = false;
  public float seekSpeed = 0;
  public bool overrideWanderSpeed = false;
  public float wanderSpeed = 0;
	public bool overrideStunWalkSpeed = false;
	public float stunWalkSpeed = 6f;
  public bool overrideCanSeeAfterGlow = false;
  public float canSeeAfterGlow = 10f;
  public bool alwaysAlert = false;
  public bool overrideWeaponSpeedMultiplier = false;
  public float weaponSpeedMultiplier = 1f;
  public bool overrideSpread = false;
  public float spread = 1f;
  public bool overrideMinimumDistanceToPlayer = false;
  public float minimumDistanceToPlayer = 5f;
  public bool overrideMinimumMeleeDistanceToPlayer = false;
  public float minimumMeleeDistanceToPlayer = 3f;
  public bool standStillWhileShooting = false;
  public bool dropsEmptyWeapon = false;
  public bool DontAllowWeaponPickup = false;
  public bool spawnWithEffect = false;
  public bool VisibleOnMove = false;
  public bool standStill = false;
  public bool MakeCivilianOnStun = false;
  public GameObject MeleeWeapon;
  public Material CustomMaterial;
  public string ArmorPreset = string.Empty;

  public bool OverrideIdlePose;
  public int IdlePose;
  public bool OverridePistolAimPose;
  public int PistolAimPose;
  public bool OverridePunchAnim;
  public int PunchAnim;

  public bool SkipBodySpawnEffect = false;

  /// <summary>
  /// TryRandomizeWeapon must run before GiveWeapon so a random selector is already turned into a
  /// concrete weapon. Because it overwrites the Weapon field, any later Apply from the same initer
  /// reuses the first pick.
  /// </summary>
  public void Apply(BriraroAiController p) {
    p.Body.GetComponent<BriraroAiBody>().VisibleOnMove = VisibleOnMove;
    p.IsAware = StartAware;
    TryRandomizeWeapon(p);
    p.gameObject.name = SpawnedEnemyName;
    if(overrideWeaponSpeedMultiplier) {
      p.weaponSpeedMultiplier = weaponSpeedMultiplier;
    }
    // GiveWeapon runs after this; for Civilian it replaces BaseMaterial with the controller's
    // CivilianMaterial, so a civilian does not keep CustomMaterial.
    if (CustomMaterial != null) {
      p.Body.GetComponent<BodyMeshCutter>().BaseMaterial = CustomMaterial;
    }
    GiveWeapon(p);
    if (overrideSightDistance) {
      p.sightDistance = sightDistance;
    }
    if (overrideStunWalkSpeed) {
			p.StunWalkSpeed = stunWalkSpeed;
		}
		if(overrideMinimumDistanceToPlayer) {
      p.MinimumDistanceToPlayer  = minimumDistanceToPlayer;
		}
    if (overrideMinimumMeleeDistanceToPlayer) {
      p.MinimumMeleeDistanceToPlayer = minimumMeleeDistanceToPlayer;
    }
    if (overrideCanSeeAfterGlow) {
      p.canSeeAfterGlowTime = canSeeAfterGlow;
    }
    if (standStillWhileShooting) {
      p.standsStillWhileShooting = true;
    }
    if(DontAllowWeaponPickup) {
      p.canPickupWeapons = false;
    }
    if (overrideSpread) {
      p.Spread = spread;
    }
    if (alwaysAlert) {
      p.AlwaysAlert = true;
    }
    if (dropsEmptyWeapon) {
      p.dropsEmptyWeapon = true;
    }
    if (MakeCivilianOnStun) {
      p.MakeCivilianOnStun = true;
    }
    if (spawnWithEffect) {
      StaticParticles.InstantiateParticles(StaticParticles.CURRENT.SpawnEffectPrefab, p.transform.position + Vector3.up * 1f, p.transform.rotation, null);
    }
    if(!string.IsNullOrEmpty(ArmorPreset)) {
      p.SetArmorPreset(ArmorPreset);
    }
    if(OverrideIdlePose) {
      p._animator.OverrideIdlePose = IdlePose;
    }
    if (OverridePistolAimPose) {
      p._animator.OverridePistolAimPose = PistolAimPose;
    }
    if (OverridePunchAnim) {
      p._animator.OverridePunchAnim = PunchAnim;
    }
    // The animator's spawn effect is skipped or not, matching SkipBodySpawnEffect, whatever
    // spawnWithEffect is.
    p._animator.gameObject.GetComponent<EnemySpawnEffect>().SkipEffect = SkipBodySpawnEffect;
    // With no spawn effect the body appears with zero delay. GiveWeapon has already read this
    // Delay, and only when spawnWithEffect is set.
    if(!spawnWithEffect) {
      p.Body.GetComponent<EnemySpawnEffect>().Delay = 0;
    }
    p.SetAIArchetype(AIArchetype);
    if (overridePredictiveChance) {
      // Example: predictiveChance 75 gives predictiveAimingChance 0.75.
      p.predictiveAimingChance = (float)predictiveChance / 100f;
    }
    // Unlike the flag above, this field is copied unconditionally, so leaving the box unchecked
    // writes false.
    p.standStillWhileShooting = standStillWhileShooting;
  }

  /// <summary>
  /// Maps the resolved selector to the controller's matching weapon prefab. Only MeleeWeapon passes
  /// this initer's MeleeWeapon object along.
  /// </summary>
  private void GiveWeapon(BriraroAiController p) {
    if (Weapon == WeaponSelector.Civilian) {
      p.PickupWeapon(p.CivilianWeaponPrefab, null, SkipBodySpawnEffect);
      p.Body.GetComponent<BodyMeshCutter>().BaseMaterial = p.CivilianMaterial;
    }
    else if (Weapon == WeaponSelector.Pistol) {
      p.PickupWeapon(p.PistolWeaponPrefab, null, SkipBodySpawnEffect);
    }
    else if (Weapon == WeaponSelector.Shotgun) {
      p.PickupWeapon(p.ShotGunWeaponPrefab, null, SkipBodySpawnEffect);
    }
    else if (Weapon == WeaponSelector.MachineGun) {
      p.PickupWeapon(p.MachineGunWeaponPrefab, null, SkipBodySpawnEffect);
    }
    else if (Weapon == WeaponSelector.Melee) {
      p.PickupWeapon(p.MeleeWeaponPrefab, null, SkipBodySpawnEffect);
    }
    else if (Weapon == WeaponSelector.MeleeWeapon) {
      p.PickupWeapon(p.MeleeWWeaponPrefab, MeleeWeapon, SkipBodySpawnEffect);
    }
    else if (Weapon == WeaponSelector.Katana) {
      p.PickupWeapon(p.KatanaWeaponPrefab, null, SkipBodySpawnEffect);
    }
    // Civilian and Melee get no weapon reveal effect. For other weapons with a renderer, a
    // non-melee weapon is hidden and given an EnemyBodyPartSpawnEffect. Its delay is the body's
    // spawn delay when spawnWithEffect is set, otherwise 0, and recording starts when the renderer
    // is re-enabled. A MeleeWeaponBriraroAiWeapon is not hidden; instead every LanridorThis under
    // it starts recording at once.
    if (!SkipBodySpawnEffect && Weapon != WeaponSelector.Civilian && Weapon != WeaponSelector.Melee) {
      var renderer = p.weapon.GetComponent<Renderer>();
      if (renderer == null) {
        renderer = p.weapon.GetComponentInChildren<Renderer>();
      }
      if (renderer != null) {
        if (p.weapon is MeleeWeaponBriraroAiWeapon == false) {
          var wspawn = p.weapon.gameObject.AddComponent<EnemyBodyPartSpawnEffect>();
          renderer.enabled = false;
          wspawn.Delay = spawnWithEffect ? p.GetComponentInChildren<EnemySpawnEffect>().Delay : 0;
          var lanridor = renderer.GetComponent<LanridorThis>();
          if (lanridor != null) {
            lanridor.StartRecordingOnRendererEnable();
          }
        }
        else {
          var rds = p.weapon.GetComponentsInChildren<LanridorThis>();
          for (int i = 0; i < rds.Length; i++) {
            rds[i].StartRecording();
          }
        }
      }
    }
  }

  /// <summary>
  /// Replaces a random selector with a uniform pick from its list; Random.Range with ints excludes
  /// the upper bound, so every index is reachable. Example: RandomAnyAttackerButMoreMelee has six
  /// entries, three of them Melee, giving Melee 1/2 and each gun 1/6. No list contains a random
  /// selector, so at most one branch fires.
  /// </summary>
  private void TryRandomizeWeapon(BriraroAiController p) {
    if (Weapon == WeaponSelector.RandomAny) {
      var choices = new[] { WeaponSelector.Civilian, WeaponSelector.MachineGun, WeaponSelector.Shotgun, WeaponSelector.Pistol, WeaponSelector.Melee };
      Weapon = choices[UnityEngine.Random.Range(0, choices.Length)];
    }
    if (Weapon == WeaponSelector.RandomAnyAttacker) {
      var choices = new[] { WeaponSelector.MachineGun, WeaponSelector.Shotgun, WeaponSelector.Pistol, WeaponSelector.Melee };
      Weapon = choices[UnityEngine.Random.Range(0, choices.Length)];
    }
    if (Weapon == WeaponSelector.RandomAnyAttackerButMoreMelee) {
      var choices = new[] { WeaponSelector.MachineGun, WeaponSelector.Shotgun, WeaponSelector.Pistol, WeaponSelector.Melee, WeaponSelector.Melee, WeaponSelector.Melee };
      Weapon = choices[UnityEngine.Random.Range(0, choices.Length)];
    }
    if (Weapon == WeaponSelector.RandomGun) {
      var choices = new[] { WeaponSelector.MachineGun, WeaponSelector.Shotgun, WeaponSelector.Pistol };
      Weapon = choices[UnityEngine.Random.Range(0, choices.Length)];
    }
  }
}
