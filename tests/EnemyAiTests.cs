using UnityEngine;
using Xunit;

// Enemies as a level holds them. Physics is inert, so the test does the host's part of sight:
// ForceSeePlayer stands for the ray that would reach the player.
public class EnemyAiTests
{
	static Transform Child(GameObject parent, string name, Vector3 localPosition)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent.transform;
		t.localPosition = localPosition;
		return t;
	}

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
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		return prefabs;
	}

	// The animator object stays inactive: animation is inert, the controller only calls into it.
	static BriraroAiController EnemyPrefab(GameObject prefabs)
	{
		GameObject enemy = Child(prefabs, "Enemy", Vector3.zero).gameObject;
		BriraroAiController c = enemy.AddComponent<BriraroAiController>();
		c._agent = enemy.AddComponent<NavMeshAgent>();
		c._rigidbody = enemy.AddComponent<Rigidbody>();
		c._obstruction = enemy.AddComponent<CapsuleCollider>();
		c._direction = Child(enemy, "Direction", Vector3.zero);
		c.Body = Child(enemy, "Body", Vector3.zero);
		c._eyes = Child(enemy, "Eyes", new Vector3(0f, 1.6f, 0f));
		c.NavigationTarget = Child(enemy, "NavigationTarget", Vector3.zero);
		c.aimTarget = Child(enemy, "AimTarget", new Vector3(0f, 1.4f, 1f));
		c.animationAimTarget = Child(enemy, "AnimationAimTarget", new Vector3(0f, 1.4f, 1f));
		c.ghostPrefab = Child(prefabs, "Ghost", Vector3.zero).gameObject;
		c.predictiveAimingChance = 0f;
		GameObject animatorObject = Child(enemy, "Animator", Vector3.zero).gameObject;
		animatorObject.SetActive(false);
		BriraroAiAnimator animator = animatorObject.AddComponent<BriraroAiAnimator>();
		animator.animator = animatorObject.AddComponent<Animator>();
		animator.mind = c;
		animator.LookAtIK = animatorObject.AddComponent<BriraroAiLookAtController>();
		animator.meleeWeaponIK = Child(animatorObject, "MeleeWeaponIK", Vector3.zero).gameObject.AddComponent<RootMotion.FinalIK.FullBodyBipedIK>();
		WeaponSocket socket = Child(enemy, "PistolSocket", new Vector3(0.2f, 1.3f, 0.3f)).gameObject.AddComponent<WeaponSocket>();
		socket.WeaponType = WeaponType.Pistol;
		animator.WeaponSockets.Add(socket);
		c._animator = animator;
		AimTarget aim = c.animationAimTarget.gameObject.AddComponent<AimTarget>();
		aim.Animator = animator;
		aim.Target = c.aimTarget;
		c.AimTargetComponent = aim;
		return c;
	}

	static GameObject PistolPrefab(GameObject prefabs)
	{
		GameObject pistol = Child(prefabs, "Pistol", Vector3.zero).gameObject;
		GunBriraroAiWeapon gun = pistol.AddComponent<GunBriraroAiWeapon>();
		gun.attackDelay = 0.2f;
		gun.bulletSpawnPoint = Child(pistol, "BulletSpawnPoint", Vector3.forward);
		gun.pickupPrefab = Child(prefabs, "PistolPickup", Vector3.zero).gameObject;
		return pistol;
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
		BriraroAiController enemy = EnemyPrefab(prefabs);
		enemy.PistolWeaponPrefab = PistolPrefab(prefabs);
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
		GameObject factory = Child(prefabs, "Factory", Vector3.zero).gameObject;
		factory.AddComponent<MeshRenderer>();
		factory.AddComponent<BriraroAiFactory>().Prefab = EnemyPrefab(prefabs).gameObject;
		BriraroAiSpawner spawner = new GameObject("Spawner").AddComponent<BriraroAiSpawner>();
		spawner.Templates.Add(factory.GetComponent<BriraroAiFactory>());
		spawner.MaxEnemiesOnScene = 2;
		spawner.EnemiesLeft = 3;
		spawner.MinimumDistanceToPlayer = 0f;
		Child(spawner.gameObject, "Point", Vector3.zero).gameObject.AddComponent<BriraroAiSpawnerPoint>();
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
	}
}
