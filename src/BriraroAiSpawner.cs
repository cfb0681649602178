using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the level's enemy count up to MaxEnemiesOnScene until EnemiesLeft runs out (never, when
/// Endless). Each spawn copies a random template factory to a random spawn point among this
/// object's children and queues it with the manager. Enemies still in the spawn queue count as
/// present. Disabling the spawner stops it.
/// </summary>
public class BriraroAiSpawner : MonoBehaviour
{
	public List<BriraroAiFactory> Templates = new List<BriraroAiFactory>();

	public int MaxEnemiesOnScene = 3;

	public int EnemiesLeft = 10;

	public bool Endless = false;

	/// <summary>
	/// A spawn point this close to the player is skipped for that frame.
	/// </summary>
	public float MinimumDistanceToPlayer = 8f;

	/// <summary>
	/// Weapon speed added to every template by MakeAllTemplatesHarder.
	/// </summary>
	public float HarderWeaponSpeedStep = 0.1f;

	void Start()
	{
		BriraroAiManager.CURRENT.RegisterSpawner(this);
	}

	void OnDestroy()
	{
		BriraroAiManager.CURRENT.UnregisterSpawner(this);
	}

	void Update()
	{
		BriraroAiManager manager = BriraroAiManager.CURRENT;
		if (Templates.Count == 0 || (!Endless && EnemiesLeft <= 0) || manager.controllers.Count + manager.spawnQueue.Count >= MaxEnemiesOnScene)
		{
			return;
		}
		BriraroAiSpawnerPoint[] points = GetComponentsInChildren<BriraroAiSpawnerPoint>();
		if (points.Length == 0)
		{
			return;
		}
		Transform point = points[Random.Range(0, points.Length)].transform;
		if (BriraroAiController.Player != null && Vector3.Distance(point.position, BriraroAiController.Player.position) < MinimumDistanceToPlayer)
		{
			return;
		}
		Spawn(Templates[Random.Range(0, Templates.Count)], point);
	}

	void Spawn(BriraroAiFactory template, Transform point)
	{
		BriraroAiFactory factory = (BriraroAiFactory)Instantiate(template, point.position, point.rotation);
		// The copy waits in the manager's queue instead of spawning in its own Start.
		factory.SpawnImmediately = false;
		factory.gameObject.SetActive(true);
		factory.Spawn();
		if (!Endless)
		{
			EnemiesLeft--;
		}
	}

	/// <summary>
	/// Every template's enemies attack faster from now on.
	/// </summary>
	public void MakeAllTemplatesHarder()
	{
		foreach (BriraroAiFactory template in Templates)
		{
			BriraroAiIniter initer = template.Initer != null ? template.Initer.GetComponent<BriraroAiIniter>() : null;
			if (initer != null)
			{
				initer.overrideWeaponSpeedMultiplier = true;
				initer.weaponSpeedMultiplier += HarderWeaponSpeedStep;
			}
		}
	}
}
