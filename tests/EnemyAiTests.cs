using UnityEngine;
using Xunit;

// Enemies as a level holds them. Physics is inert, so the test does the host's part of sight:
// ForceSeePlayer stands for the ray that would reach the player.
public class EnemyAiTests
{
	// Prefabs sit under an inactive object, so only their copies run.
	static GameObject Scene()
	{
		System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "enemies-" + System.Guid.NewGuid()));
		EngineLoop.Reset();
		EngineLoop.RethrowExceptions = true;
		Random.seed = 1;
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0f, 0f, 20f);
		BriraroAiController.Player = player.transform;
		Folders.AI = new GameObject("AI").transform;
		Folders.Pickups = new GameObject("Pickups").transform;
		new GameObject("BriraroAiManager").AddComponent<BriraroAiManager>();
		new GameObject("AIEnvironment").AddComponent<AIEnvironment>();
		// The enemy's skin looks its material up there.
		new GameObject("MaterialDefinitions").AddComponent<MaterialDefinitions>();
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		return prefabs;
	}

	static void Run(int frames, BriraroAiController seenBy = null)
	{
		for (int i = 0; i < frames; i++)
		{
			if (seenBy != null)
			{
				seenBy.ForceSeePlayer();
			}
			EngineLoop.Step(0.02f);
		}
	}

	[Fact]
	public void TheTreeWandersUntilThePlayerIsSeenThenShootsAndTheEnemyDies()
	{
		GameObject prefabs = Scene();
		BriraroAiController enemy = TestSetup.EnemyPrefab(prefabs).GetComponent<BriraroAiController>();
		// Taken out of the inactive holder, the enemy wakes as a placed one does.
		enemy.transform.parent = null;
		// What the animator's own start does on a live enemy.
		enemy.OnPickupWeapon += enemy._animator.OnPickupWeapon;
		enemy.PickupWeapon(enemy.PistolWeaponPrefab);
		enemy.SetAIArchetype(AIArchetypeSelector.Offensive);

		Run(20);
		Assert.False(enemy.IsAware);
		Assert.Equal(typeof(BriraroAiController.WanderBehaviour), enemy.CurrentBehavior);
		Assert.False(enemy.weapon.ShootHappened);

		Run(60, enemy);
		Assert.True(enemy.IsAware);
		Assert.Equal(typeof(BriraroAiController.GunAttackBehaviour), enemy.CurrentBehavior);
		Assert.True(enemy.weapon.ShootHappened);

		Assert.Single(BriraroAiManager.CURRENT.controllers);
		enemy.Kill();
		Assert.Empty(BriraroAiManager.CURRENT.controllers);
		Assert.True(enemy.IsDead);
		Assert.Equal(1, Folders.Pickups.childCount);
	}

	[Fact]
	public void ASpawnerKeepsItsCapUntilItsEnemiesRunOut()
	{
		GameObject prefabs = Scene();
		GameObject factory = TestSetup.Add<Transform>(prefabs, "Factory").gameObject;
		factory.AddComponent<MeshRenderer>();
		factory.AddComponent<BriraroAiFactory>().Prefab = TestSetup.EnemyPrefab(prefabs);
		BriraroAiSpawner spawner = new GameObject("Spawner").AddComponent<BriraroAiSpawner>();
		spawner.Templates.Add(factory.GetComponent<BriraroAiFactory>());
		spawner.MaxEnemiesOnScene = 2;
		spawner.EnemiesLeft = 3;
		spawner.MinimumDistanceToPlayer = 0f;
		TestSetup.Add<BriraroAiSpawnerPoint>(spawner.gameObject, "Point");
		BriraroAiManager manager = BriraroAiManager.CURRENT;

		Run(50);
		Assert.Contains(spawner, manager.spawners);
		Assert.Equal(2, manager.controllers.Count);
		Assert.Equal(1, spawner.EnemiesLeft);

		manager.controllers[0].Kill();
		Run(50);
		Assert.Equal(2, manager.controllers.Count);
		Assert.Equal(0, spawner.EnemiesLeft);

		manager.controllers[0].Kill();
		Run(50);
		Assert.Single(manager.controllers);
		// An endless spawner never runs out: the count that a level's phase waits on stays at its top.
		spawner.Endless = true;
		Assert.Equal(int.MaxValue, manager.GetEnemyCountWithSpawners());
	}

	// Asked for a place where none qualifies, the finders keep the enemy where he is or send him to any nav point: no
	// cover probe lies far enough from the player, and no nav point sees him.
	[Fact]
	public void WithNothingToFindTheLocationQueriesStillAnswer()
	{
		Scene();
		Run(1);
		EnvironmentProbe probe = null;
		Vector3 start = new Vector3(1f, 0f, 2f);
		Assert.Equal(start, AIEnvironment.Instance.PickNearestGoodLocation(start, ref probe, 1000f, Vector3.zero));
		Assert.Null(probe);

		SimpleAINavpoints navpoints = new GameObject("Navpoints").AddComponent<SimpleAINavpoints>();
		Transform point = TestSetup.Add<Transform>(navpoints.gameObject, "Point");
		point.position = new Vector3(5f, 0f, 5f);
		Run(2);
		Assert.Equal(point.position, navpoints.GetNavpointWithVisiblePlayer());
	}
}
