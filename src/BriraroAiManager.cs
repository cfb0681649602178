/*
 * Scene-wide hub whose instance is published as CURRENT in Awake and which holds registries of
 * controllers, distractions, spawners, ghosts and dead bodies. Those components add and remove
 * themselves. Update spawns queued factories one at a time, spaced by delayBetweenSpawns of
 * unscaled time, and refreshes a player camping estimate. Other members answer proximity queries,
 * alert enemies, count enemies including queued and spawner-pending ones, and tear everything
 * down. Members marked with SHConsoleCommand are exposed as console commands on CURRENT.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Assets.Scripts;
using Assets.Scripts.Other;
using NodeCanvas.BehaviourTrees;

[SHConsoleCommand(Object = "CURRENT")]

public class BriraroAiManager : MonoBehaviour {
	
	public static BriraroAiManager CURRENT;
	public float delayBetweenSpawns = 0.25f;
  public GameObject GlassesPrefab;
	// All the controllers
	public List<BriraroAiController> controllers;
	// Active distractions
	public List<BriraroAiDistraction> distractions;
	// Bodies in ragdoll mode
	public List<GameObject> deadBodies;
	public List<BriraroAiSpawner> spawners;
	public List<BriraroAiGhost> ghosts;
  [Header("AIArchetypes")]
  public BehaviourTree OffensiveBT;
  public BehaviourTree OffensiveBrawlerBT;
  public BehaviourTree DefensiveBT;
  public BehaviourTree KamperBT;
  public BehaviourTree KamperBrawlerBT;
  public BehaviourTree KamperOffensiveBT;

  private float spawnDelay =  0;
	public List<BriraroAiFactory> spawnQueue;
	private Transform player;
  public Material EnemyMaterial;
  public Material WeaponMaterial;

  /// <summary>
  /// Must run before any other component's Start registers with CURRENT. FindWithTag returns null
  /// when no object carries the Player tag, so a Player must exist.
  /// </summary>
  void Awake() {
		CURRENT = this;
		controllers = new List<BriraroAiController>();
		distractions = new List<BriraroAiDistraction>();
		spawners = new List<BriraroAiSpawner>();
    ghosts = new List<BriraroAiGhost>();
    deadBodies = new List<GameObject>();
    player = GameObject.FindWithTag("Player").transform;
	  spawnQueue = new List<BriraroAiFactory>();
	}
	
	void Update() {
		// Unscaled time keeps spawning going while the time scale is slowed or zero. spawnDelay
		// starts at 0, so the first queued factory spawns on the first Update; then one follows
		// each 0.25 s by default.
		spawnDelay -= Time.unscaledDeltaTime;
		if(spawnDelay < 0 && spawnQueue.Count > 0) {
			// First in, first out: factories spawn in the order Spawn was called.
			BriraroAiFactory fac = spawnQueue[0];
			fac.SpawnForReal();
			spawnQueue.RemoveAt(0);
			spawnDelay = delayBetweenSpawns;
		}
    IsPlayerCamping();
  }
	
	public bool AreAllSpawned() {
		return spawnQueue.Count == 0;
	}

  /// <summary>
  /// Stops each registered enemy's behaviour tree and destroys the controller component, then
  /// removes dead bodies and disables (not unregisters) spawners. Unity defers Destroy to the end
  /// of the frame, so the later FindObjectsOfType pass still finds those controllers and destroys
  /// their whole GameObjects, along with any unregistered ones, animators and everything under
  /// Folders.AI.
  /// </summary>
  public void CleanupAllEnemies() {
    for (int i = 0; i < controllers.Count; i++) {
      var tree = controllers[i].gameObject.GetComponent<BehaviourTreeOwner>();
      if (tree != null) {
        tree.StopBehaviour();
        tree.StopAllCoroutines();
      }
      Destroy(controllers[i]);
    }
    for (int i = 0; i < deadBodies.Count; i++) {
      Destroy(deadBodies[i]);
    }
    for (int i = 0; i < spawners.Count; i++) {
      spawners[i].enabled = false;
    }
    deadBodies = new List<GameObject>();
    controllers = new List<BriraroAiController>();
    foreach(var c in FindObjectsOfType<BriraroAiController>()) {
      var tree = c.gameObject.GetComponent<BehaviourTreeOwner>();
      if (tree != null) {
        tree.StopBehaviour();
        tree.StopAllCoroutines();
      }
      Destroy(c.gameObject);
    }
    foreach (var c in FindObjectsOfType<BriraroAiAnimator>()) {
      Destroy(c.gameObject);
    }
    if(Folders.AI != null) {
      for(int i = 0; i < Folders.AI.childCount; i++) {
        Destroy(Folders.AI.GetChild(i).gameObject);
      }
    }
    AIEnvironment.Instance.CleanupAI();
  }

	public void AddFactoryToSpawnQueue(BriraroAiFactory enemyFactory) {
		spawnQueue.Add(enemyFactory);
	}
  /// <summary>
  /// Drops every enemy to low LOD, then raises the 12 nearest the player to high.
  /// </summary>
  private void UpdateEnemiesLODs() {
    for (int i = 0; i < controllers.Count; i++) {
      var c = controllers[i];
      c._animator.GetComponent<BriraroAiAnimator>().CurrentLOD = BriraroAiAnimator.LODLevel.Low;
    }
    for(int i = 0; i < FindClosestEnemies(player.position, 12).Count; i++) {
      var c = FindClosestEnemies(player.position, 12)[i];
      c._animator.GetComponent<BriraroAiAnimator>().CurrentLOD = BriraroAiAnimator.LODLevel.High;
    }
  }
	/// <summary>
	/// Sorts the controllers registry itself by distance, since list is the same reference, so
	/// registry order changes as a side effect. GetRange returns a new list of the first
	/// min(enemyCount, Count). Example: 20 controllers and enemyCount 12 give the nearest 12; 5
	/// controllers give all 5.
	/// </summary>
	public List<BriraroAiController> FindClosestEnemies(Vector3 position, int enemyCount) {
		var list = controllers;
		list.Sort((BriraroAiController p1, BriraroAiController p2) => Vector3.Distance(position, p1.transform.position).CompareTo(Vector3.Distance(position, p2.transform.position)));
		return list.GetRange(0, Mathf.Min(enemyCount, list.Count));
	}


	/// <summary>
	/// Linear scan seeded with 1999, so enemies 1999 or more units away are never returned; an
	/// empty registry returns null.
	/// </summary>
	public BriraroAiController GetClosestEnemy(Vector3 position) {
		float minDistance = 1999f;
		BriraroAiController closest = null;
    for (int i = 0; i < controllers.Count; i++) {
      float distance = Vector3.Distance(position, controllers[i].transform.position);
			if(distance < minDistance) {
				minDistance = distance;
				closest = controllers[i];
			}
		}
		return closest;
	}
	public BriraroAiGhost GetClosestGhost(Vector3 position) {
		float minDistance = 1999f;
		BriraroAiGhost closest = null;
    for (int i = 0; i < ghosts.Count; i++) {
      float distance = Vector3.Distance(position, ghosts[i].transform.position);
      if(distance < minDistance) {
				minDistance = distance;
				closest = ghosts[i];
			}
		}
		return closest;
	}

	public void RegisterDistraction(BriraroAiDistraction d) {
		distractions.Add(d);
	}
	public void UnregisterDistraction(BriraroAiDistraction d) {
		distractions.Remove(d);
	}
	
	public void RegisterSpawner(BriraroAiSpawner d) {
		spawners.Add(d);
	}
	public void UnregisterSpawner(BriraroAiSpawner d) {
		spawners.Remove(d);
	}

  public void RegisterGhost(BriraroAiGhost g) {
    ghosts.Add(g);
  }
  public void UnregisterGhost(BriraroAiGhost g) {
    ghosts.Remove(g);
  }

  /// <summary>
  /// Walks a copy so removing from spawners does not shift the indices being visited; only inactive
  /// spawners are dropped.
  /// </summary>
  public void ClearSpawnersList() {
    var list = new List<BriraroAiSpawner>(spawners);
    for (int i = 0; i < list.Count; i++) {
      var s = list[i];
      if(s.gameObject.activeInHierarchy == false) {
        spawners.Remove(s);
      }
    }
  }

  /// <summary>
  /// Null entries are skipped; the distance test is strict, so a distraction exactly at radius is
  /// left out.
  /// </summary>
  public List<BriraroAiDistraction> GetDistractionsInRadius(Vector3 position, float radius) {
		List<BriraroAiDistraction> distractionsInRadius = new List<BriraroAiDistraction>();
    for (int i = 0; i < distractions.Count; i++) {
      if (distractions[i] == null) {
        continue;
      }
      if (Vector3.Distance(position, distractions[i].transform.position) < radius) {
        distractionsInRadius.Add(distractions[i]);
      }
    }
    return distractionsInRadius;
	}
	
	public bool IsNearEnemy(Vector3 position, float distance) {
    for (int i = 0; i < controllers.Count; i++) {
      // Measures from one unit above the controller's position.
      if (Vector3.Distance(controllers[i].transform.position + Vector3.up, position) < distance) {
				return true;
			}
		}
		return false;
	}
	
	private void CleanUpDistractions() {
		distractions.RemoveAll(d => d.transform == null);
	}

  public void RegisterController(BriraroAiController c) {
    controllers.Add(c);
    AIEnvironment.Instance.RegisterAI(c);
  }
  /// <summary>
  /// Every unregister counts as a kill, and in endless mode it also bumps achievement and saved
  /// totals.
  /// </summary>
  public void UnregisterController(BriraroAiController c) {
    controllers.Remove(c);
    AIEnvironment.Instance.RemoveAI(c);
    LevelSetup.CurrentGameKills++;
    if (TextOnEnemyKill != string.Empty) {
      TextManager.DisplayQuick(TextOnEnemyKill);
    }
    if (LevelSetup.IsEndless && AchievementManager.Instance != null) {
      AchievementManager.Instance.WeaponAchievement.endlessKills++;
    }
    if (LevelSetup.IsEndless) {
      // GetValue returns an object that is cast to int, with 0 used when the key is absent.
      SaveManager.Instance.SaveData["totalKills"] = (int)SaveManager.Instance.GetValue("totalKills", 0) + 1;
      SaveManager.Instance.SaveData[LevelSetup.CurrentLevelInfo.SceneFileName + "endlessKillCount"] = (int)SaveManager.Instance.GetValue(LevelSetup.CurrentLevelInfo.SceneFileName + "endlessKillCount", 0) + 1;
    }
  }

  /// <summary>
  /// Distance is taken from 1.6 units above each controller. The look-at only happens when both
  /// delay and lookAtDistractionRadius are positive, so with the defaults enemies become aware
  /// without turning their heads.
  /// </summary>
  public void AlertInRadius(Vector3 point, float radius, float lookAtDistractionDelay = 0, float lookAtDistractionRadius = 0) {
		for (int i = 0; i < controllers.Count; i++) {
			BriraroAiController controller = controllers[i];
      float distance = Vector3.Distance(controller.transform.position + new Vector3(0, 1.6f, 0), point);
      if (distance < radius) {
				controller.IsAware = true;
        if (lookAtDistractionDelay > 0 && distance < lookAtDistractionRadius) {
          controller._animator.LookAtIK.PushLookAtTarget(point, lookAtDistractionDelay);
        }
			}
		}
	}

	/// <summary>
	/// Civilians and enemies whose death is inevitable are excluded, but every queued factory
	/// counts as one enemy.
	/// </summary>
	public int GetCurrentEnemyCount() {
		int amount = 0;
		for (int i = 0; i < controllers.Count; i++) {
			BriraroAiController controller = controllers[i];
			if(controller.IsCivilian()) continue;
			if(controller.DeathInevitable) continue;
			amount++;
		}
		int total = amount + spawnQueue.Count;
		return total;
	}

  /// <summary>
  /// Adds the whole spawn queue here too, so a queued factory counts in both this and the enemy
  /// count.
  /// </summary>
  public int GetCurrentCivilianCount() {
    var res = controllers.FindAll(controller => controller.IsCivilian());
		int total = res.Count + spawnQueue.Count;
		return total;
	}

	/// <summary>
	/// Adds EnemiesLeft only from spawners active in the hierarchy, but the Endless check applies
	/// to inactive spawners as well.
	/// </summary>
	public int GetEnemyCountWithSpawners() {
		int amount = 0;
		for (int i = 0; i < controllers.Count; i++) {
			BriraroAiController controller = controllers[i];
      if (controller.IsCivilian()) continue;
			if(controller.DeathInevitable) continue;
			amount++;
		}
		int total = amount;
		for (int i = 0; i < spawners.Count; i++) {
			if(spawners[i].gameObject.activeInHierarchy) {
				total += spawners[i].EnemiesLeft;
			}
			if(spawners[i].Endless) {
				// An endless spawner makes the total int.MaxValue, whatever the other counts are.
				return int.MaxValue;
			}
		}
		return total + spawnQueue.Count;
	}


  Vector3 playerAveragePosition;
  Vector3 playerAveragePositionLastSample;
  float playerPosionSampleTime;
  float campingTestTime = 5;
  bool lastTestResult;
  /// <summary>
  /// Keeps a moving average updated about every 0.16 s of scaled time as 0.97 × average + 0.03 ×
  /// position. Every 0.6 s, with the first test after 5 s, it reports camping when the average
  /// moved less than 0.8 units since the last test. Example: with the player 10 units from the
  /// average, each sample moves it 0.3, so three or four samples give roughly 0.9 to 1.1 units,
  /// above 0.8, which is not camping. Between tests the last result is returned.
  /// </summary>
  public bool IsPlayerCamping() {
    if (playerPosionSampleTime < 0.16f) {
      playerPosionSampleTime = 0.16f;
      playerAveragePosition *= 0.97f;
      playerAveragePosition += player.transform.position * 0.03f;
    }
    if (campingTestTime < 0) {
      if (Vector3.Magnitude(playerAveragePosition - playerAveragePositionLastSample) < 0.8f) {
        lastTestResult = true;
      }
      else {
        lastTestResult = false;
      }
      playerAveragePositionLastSample = playerAveragePosition;
      campingTestTime = 0.6f;
    }
    campingTestTime -= Time.deltaTime;
    playerPosionSampleTime -= Time.deltaTime;
    return lastTestResult;
  }

  public List<ArmorPreset> ArmorPresets = new List<ArmorPreset>();
  /// <summary>
  /// Exact, case-sensitive name match; returns the first match, or null for an empty name or no
  /// match.
  /// </summary>
  public ArmorPreset GetArmorPreset(string name) {
    ArmorPreset res = null;
    if(!string.IsNullOrEmpty(name)) {
      for(int i = 0;i < ArmorPresets.Count; i++) {
        var ar = ArmorPresets[i];
        if(ar.Name.Equals(name)) {
          res = ar;
          break;
        }
      }
    }
    return res;
  }

	/// <summary>
	/// Returns the first controller with that GameObject name in registry order. Names come from
	/// SpawnedEnemyName, default "Enemy", and FindClosestEnemies re-sorts the registry, so with
	/// duplicate names the match can change.
	/// </summary>
	public BriraroAiController GetEnemy(string name) {
		BriraroAiController res = null;
    for(int i = 0;i < controllers.Count; i++) {
      var c = controllers[i];
      if(c.gameObject.name == name) {
        res = c;
        break;
      }
    }
    return res;
  }

  public string TextOnEnemyKill = string.Empty;

  [SHConsoleCommand(Alias = "kill")]
	public void KillEnemy(BriraroAiController briraroAiController) {
		briraroAiController.enemyBody.Kill(null, null);
  }
	[SHConsoleCommand(Alias = "explode")]
	public void ExplodeEnemy(BriraroAiController briraroAiController) {
    briraroAiController.enemyBody.bodyMeshCutter.GetBodyPart(BodyMeshCutter.BodyPart.Head).RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, true);
    briraroAiController.enemyBody.Kill(null, null);
  }
	[SHConsoleCommand(Alias = "killEmAll")]
	public void KillAllEnemies() {
		var enemies = new List<BriraroAiController>(controllers);
		for(int i = 0;i < enemies.Count; i++) {
			var enemy = enemies[i];
      enemy.enemyBody.bodyMeshCutter.GetBodyPart(BodyMeshCutter.BodyPart.Head).RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, true);
      enemy.enemyBody.Kill(null, null);
		}
		CleanupAllEnemies();
		foreach(var c in FindObjectsOfType<BriraroAiController>()) {
			Destroy(c.gameObject);
		}
	}
	[SHConsoleCommand(Alias = "stun")]
	public void StunEnemy(BriraroAiController briraroAiController, int direction) {
		Vector3 vec = Vector3.zero;
		switch(direction) {
			case 12:
				vec = briraroAiController.transform.forward;
				break;
			case 6:
				vec = -briraroAiController.transform.forward;
				break;
			case 3:
				vec = briraroAiController.transform.right;
				break;
			case 9:
				vec = -briraroAiController.transform.right;
				break;
		}
		briraroAiController.Stun(vec);
	}
}
