using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSetup;

// Weapons, bullets, glass, enemies, endless waves, modifiers and pooling in a level scene as the host builds it.
// Physics dynamics are inert: rays meet the colliders, but where a step needs a collision the test delivers it as
// the engine would.
public class CombatTests
{
    static void Level(string scene)
    {
        TestSetup.FreshScene();
        // A static that an earlier test leaves: a challenge.
        GameplayModifiers.ResetChallenge();
        // The kill count is static too; launching a level from the menu zeroes it.
        LevelSetup.CurrentGameKills = 0;
        SceneManager.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene(scene);
        TestSetup.Run(0.2f);
        // The player stands on the level's floor, where time stands nearly still; the weapons' steps run in full time.
        TimeControl.forcedTimeScale = 1f;
    }

    // A thrown weapon is recorded for the replay: its mesh and renderer.
    static void Recorded(GameObject go)
    {
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>().material = new Material((Shader)null);
        go.AddComponent<LanridorThis>();
    }

    // A pistol and the pickup it is thrown as; prefabs sit under an inactive object so only copies run.
    static GameObject PistolPrefab(GameObject prefabs)
    {
        PistolGun gun = Add<PistolGun>(prefabs, "Pistol");
        Add<Transform>(gun.gameObject, "Muzzle").localPosition = new Vector3(0.2f, 0f, 0.5f);
        Add<Transform>(gun.gameObject, "MuzzleFlash");
        Add<Transform>(gun.gameObject, "Container");
        gun.ammoMin = gun.ammoMax = 3;
        gun.attackDelay = 0.1f;
        gun.bulletPrefab = BulletPrefab(prefabs);
        GunPickup pickup = Add<GunPickup>(prefabs, "PistolPickup");
        pickup.gameObject.AddComponent<Rigidbody>();
        Recorded(pickup.gameObject);
        pickup.gunPrefab = gun.gameObject;
        gun.throwawayModel = pickup.gameObject;
        return gun.gameObject;
    }

    // A glass pane as a level holds it: its fragments come from a prototype (the mesh cutter cuts nothing here).
    static Shatterable Glass(GameObject prefabs)
    {
        GameObject pieces = Add<Transform>(prefabs, "GlassPieces").gameObject;
        for (int i = 0; i < 3; i++)
            Add<BoxCollider>(pieces, "Piece").gameObject.AddComponent<Rigidbody>();
        GameObject glass = new GameObject("Glass");
        glass.SetActive(false);
        glass.AddComponent<BoxCollider>();
        glass.AddComponent<MeshRenderer>();
        Shatterable shatterable = glass.AddComponent<Shatterable>();
        shatterable.useTrigger = false;
        shatterable.shatteredObjectPrototype = pieces;
        glass.SetActive(true);
        TestSetup.Run(1f / 30f);
        return shatterable;
    }

    static GameObject Prefabs()
    {
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        return prefabs;
    }

    // What the engine delivers when two bodies touch: each gets a collision naming the other.
    static void Touch(GameObject a, GameObject b)
    {
        ContactPoint[] contacts = { new ContactPoint(b.transform.position, Vector3.back) };
        a.SendMessage("OnCollisionEnter", new Collision(b.GetComponent<Collider>(), contacts, Vector3.forward));
        b.SendMessage("OnCollisionEnter", new Collision(a.GetComponent<Collider>(), contacts, Vector3.back));
        TestSetup.Run(1f / 30f);
    }

    static void Press(KeyCode key)
    {
        Input.PressKey(key);
        TestSetup.Run(0.5f);
    }

    [Fact]
    public void AGunFiresPooledBulletsUntilEmptyThenIsThrown()
    {
        Level("LevelTest#59 LabEndless2");
        HandManager.THIS.Pickup(null, PistolPrefab(Prefabs()), null);
        TestSetup.Run(1f);
        Gun gun = (Gun)HandManager.THIS.weapon;
        Assert.Equal(3, gun.ammoCount);

        Press(KeyCode.F);
        Assert.Equal(2, gun.ammoCount);
        Bullet bullet = Assert.Single(Object.FindObjectsOfType<Bullet>());
        Assert.Equal("PlayerBullet", bullet.name);
        Assert.True(bullet.BulletRigidbody.velocity.magnitude > 1f);

        Press(KeyCode.F);
        Press(KeyCode.F);
        Assert.Equal(0, gun.ammoCount);
        Assert.Equal(3, Object.FindObjectsOfType<Bullet>().Length);
        Press(KeyCode.F);
        Assert.Equal(-1, gun.ammoCount);
        Assert.Same(gun, HandManager.THIS.weapon);
        Press(KeyCode.F);
        Assert.IsType<TakedownWeapon>(HandManager.THIS.weapon);
        GunPickup thrown = Folders.Pickups.GetComponentInChildren<GunPickup>();
        Assert.True(thrown.GetComponent<Rigidbody>().velocity.magnitude > 1f);
    }

    // Bare hands pick up the gun lying in front of the player: the pickup flies to the hand and goes.
    [Fact]
    public void TheAttackKeyPicksUpTheGunThePlayerAimsAt()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject pickup = Object.Instantiate(PistolPrefab(Prefabs()).GetComponent<PistolGun>().throwawayModel);
        pickup.transform.position = CameraManager.Instance.GetCrosshairRay().GetPoint(1f);
        TestSetup.Run(0.1f);
        Assert.IsType<TakedownWeapon>(HandManager.THIS.weapon);

        Press(KeyCode.F);
        Assert.IsType<PistolGun>(HandManager.THIS.weapon);
        Assert.True(pickup == null);
    }

    // One frame of the look keys turns the view up as far as it turns it sideways.
    [Fact]
    public void LookingUpTurnsThePitchAsFarAsLookingSidewaysTurnsTheYaw()
    {
        Level("LevelTest#59 LabEndless2");
        Transform body = CameraLook.CameraLookX.transform;
        float yaw = body.eulerAngles.y;
        Input.SetKey(KeyCode.L, true);
        TestSetup.Run(1f / 60f);
        Input.SetKey(KeyCode.L, false);
        float pitch = CameraLook.CameraLookY.rotationY;
        Input.SetKey(KeyCode.I, true);
        TestSetup.Run(1f / 60f);
        Input.SetKey(KeyCode.I, false);
        float turned = Mathf.DeltaAngle(yaw, body.eulerAngles.y);
        Assert.True(turned > 0f);
        Assert.Equal(turned, CameraLook.CameraLookY.rotationY - pitch, 3);
    }

    // Glass without a prototype, whose first cut yields no pieces (the mesh cutter cuts nothing here): it is added
    // without holding the game up, and keeps waiting for its pieces.
    [Fact]
    public void GlassThatYieldsNoPiecesDoesNotHoldTheGameUp()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject glass = new GameObject("Glass");
        System.Threading.Tasks.Task<Shatterable> adding = System.Threading.Tasks.Task.Run(() => glass.AddComponent<Shatterable>());
        Assert.True(adding.Wait(5000));
        TestSetup.Run(0.1f);
        Assert.Equal(CachedExplosionState.Preparing, adding.Result.state);
    }

    [Fact]
    public void ABulletShattersGlassAndGoesBackToThePool()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject prefabs = Prefabs();
        Shatterable shatterable = Glass(prefabs);
        GameObject glass = shatterable.gameObject;
        Assert.Equal(CachedExplosionState.Ready, shatterable.state);

        GameObject bullet = PoolerScript.Instance.GetObject(BulletPrefab(prefabs));
        Touch(bullet, glass);
        // Shattered, and its explosion (0.03 s of game time, which runs in full here) is over.
        Assert.Equal(CachedExplosionState.Finished, shatterable.state);
        Assert.False(glass.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(3, glass.GetComponentsInChildren<Rigidbody>().Length);
        // Glass is on the default layer, so the bullet stops there and goes back to its pool.
        Assert.False(bullet.activeSelf);
        Assert.Same(PoolerScript.Instance.transform, bullet.transform.parent.parent);
    }

    [Fact]
    public void APoolHandsOutItsObjectsInTurnGrowsWhenAllAreOutAndTakesThemBack()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject prefab = BulletPrefab(Prefabs());
        PoolerScript.Instance.DefaultPoolCapacity = 2;
        GameObject first = PoolerScript.Instance.GetObject(prefab);
        GameObject second = PoolerScript.Instance.GetObject(prefab);
        GameObject third = PoolerScript.Instance.GetObject(prefab);
        Assert.Equal(3, new[] { first, second, third }.Distinct().Count());
        Assert.All(new[] { first, second, third }, b => Assert.True(b.activeSelf && b.GetComponent<Bullet>().enabled));
        Assert.Equal(-1, first.GetComponent<Bullet>().parentWeaponId);

        first.GetComponent<Bullet>().DestroyBullet();
        Assert.False(first.activeSelf);
        Assert.Equal(-2, first.GetComponent<Bullet>().parentWeaponId);
        Assert.Same(first, PoolerScript.Instance.GetObject(prefab));
    }

    // Bullets from two guns that meet cut each other, go back to the pool and count as a destroyed bullet.
    [Fact]
    public void BulletsFromTwoGunsCutEachOther()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject prefab = BulletPrefab(Prefabs());
        GameObject first = PoolerScript.Instance.GetObject(prefab), second = PoolerScript.Instance.GetObject(prefab);
        first.GetComponent<Bullet>().SetParentWeaponId(new GameObject("GunA"));
        second.GetComponent<Bullet>().SetParentWeaponId(new GameObject("GunB"));
        Touch(first, second);
        Assert.False(first.activeSelf || second.activeSelf);
        Assert.Equal(1, AchievementManager.Instance.WeaponAchievement.bulletsDestroyed);
    }

    // A challenge from GameData forces its modifiers on; the weapons read them.
    [Fact]
    public void AChallengesModifiersChangeTheGunsUntilItIsReset()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject pistol = PistolPrefab(Prefabs());
        GameplayModifiers.CurrentChallenge = GameplayModifiers.AllChallenges.Find(c => c.Name == "ONLYONEBULLET");
        HandManager.THIS.Pickup(null, pistol, null);
        TestSetup.Run(1f);
        Assert.Equal(1, ((Gun)HandManager.THIS.weapon).ammoCount);

        Press(KeyCode.Q);
        Assert.IsType<TakedownWeapon>(HandManager.THIS.weapon);

        GameplayModifiers.ResetChallenge();
        GameplayModifiers.CurrentChallenge = GameplayModifiers.AllChallenges.Find(c => c.Name == "NOSHOOTING");
        Assert.False(GameplayModifiers.CURRENT.OnlyOneBullet);
        HandManager.THIS.Pickup(null, pistol, null);
        TestSetup.Run(1f);
        // With NoShooting the trigger throws the gun instead of firing it.
        Press(KeyCode.F);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Assert.IsType<TakedownWeapon>(HandManager.THIS.weapon);
        Assert.Equal(2, Folders.Pickups.GetComponentsInChildren<GunPickup>().Length);

        GameplayModifiers.ResetChallenge();
        Assert.False(GameplayModifiers.CURRENT.NoShooting);
    }

    // Physics is inert, so the eraser's ray finds no block: the test does what the eraser does when its
    // ray meets a block while the trigger is held.
    [Fact]
    public void AnErasedCyberspaceBlockShrinksAwayAndLeavesTheCount()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject prefabs = Prefabs();
        int before = piCyberSpaceDestructibleBlock.CubeCount;
        GameObject cube = new GameObject("Block");
        cube.AddComponent<BoxCollider>();
        cube.AddComponent<MeshRenderer>().material = new Material((Shader)null);
        piCyberSpaceDestructibleBlock block = cube.AddComponent<piCyberSpaceDestructibleBlock>();
        TestSetup.Run(1f / 30f);
        Assert.Equal(before + 1, piCyberSpaceDestructibleBlock.CubeCount);

        block.particlesPrefab = Add<Transform>(prefabs, "BlockParticles").gameObject;
        block.animateHoverMaterial = new Material((Shader)null);
        block.StartDestruction();
        TestSetup.Run(0.2f);
        Assert.True(cube.transform.localScale.x < 1f);
        for (int i = 0; i < 600 && cube != null; i++)
            EngineLoop.Step(1f / 60f);
        Assert.True(cube == null);
        Assert.Equal(before, piCyberSpaceDestructibleBlock.CubeCount);
        Assert.NotNull(GameObject.Find("BlockParticles(Clone)"));
    }

    // An endless wave: a spawner with its wave manager fills the level from a factory. Sight is inert, so the
    // test does the host's part of it (ForceSeePlayer); the player's bullet hit is delivered as a collision.
    [Fact]
    public void EnemiesSpawnInWavesSeeShootAndDieFromABulletAndTheKillsAreRecorded()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject prefabs = Prefabs();
        BriraroAiFactory factory = Add<BriraroAiFactory>(prefabs, "Factory");
        factory.gameObject.AddComponent<MeshRenderer>();
        factory.Prefab = EnemyPrefab(prefabs);
        BriraroAiIniter initer = Add<BriraroAiIniter>(prefabs, "Initer");
        initer.AIArchetype = AIArchetypeSelector.Offensive;
        factory.Initer = initer.gameObject;
        GameObject spawnerObject = new GameObject("Spawner");
        spawnerObject.SetActive(false);
        BriraroAiSpawner spawner = spawnerObject.AddComponent<BriraroAiSpawner>();
        spawner.Templates.Add(factory);
        spawner.MinimumDistanceToPlayer = 0f;
        // The point faces the player: the enemy turns only through its (inert) animation.
        Add<BriraroAiSpawnerPoint>(spawnerObject, "Point").transform.position = new Vector3(0f, 0f, -10f);
        EndlessWaveManager waves = spawnerObject.AddComponent<EndlessWaveManager>();
        spawnerObject.SetActive(true);
        TestSetup.Run(1f);
        BriraroAiManager manager = BriraroAiManager.CURRENT;
        // The first wave's cap is its number plus one.
        Assert.Equal(2, manager.controllers.Count);

        // Time moves while the player walks; the floor (inert here) holds him up.
        BriraroAiController enemy = manager.controllers[0];
        // What the (inert) animator's start does: it holds the weapon in its socket.
        enemy.OnPickupWeapon += enemy._animator.OnPickupWeapon;
        enemy.PickupWeapon(enemy.PistolWeaponPrefab);
        Input.SetKey(KeyCode.W, true);
        for (int i = 0; i < 240 && !enemy.weapon.ShootHappened; i++)
        {
            enemy.ForceSeePlayer();
            EngineLoop.Step(1f / 60f);
            Transform player = BriraroAiController.Player;
            player.position = new Vector3(player.position.x, 0f, player.position.z);
        }
        Input.SetKey(KeyCode.W, false);
        Assert.True(enemy.IsAware);
        Assert.True(enemy.weapon.ShootHappened);
        // The animator's late update releases the shot once the arm is in place.
        ((GunBriraroAiWeapon)enemy.weapon).UpdateDeferredBulletSpawn();
        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => b.name == "EnemyBullet");

        GameObject bullet = PoolerScript.Instance.GetObject(BulletPrefab(prefabs));
        Touch(bullet, enemy.enemyBody.head.gameObject);
        Assert.True(enemy.IsDead);
        Assert.Equal(1, LevelSetup.CurrentGameKills);
        // The first wave ends after four kills; the spawner keeps the level full meanwhile.
        for (int i = 0; i < 3; i++)
        {
            TestSetup.Run(1f);
            Assert.Equal(1, waves.CurrentWave);
            manager.controllers[0].Kill();
        }
        TestSetup.Run(1f);
        Assert.Equal(2, waves.CurrentWave);

        Object.FindObjectOfType<EndlessControl>().ShowEndlessSummary();
        Assert.Equal(4, LevelSetup.CurrentLevelInfo.endlessInfo.EndlessKillInfo.normalBest);
    }

    // POWERPLANT's endless timer (20 s of game time) runs out: the player is killed, the camera's death clip ends in
    // the Dead state (its event), and the endless summary shows and saves the run's record.
    [Fact]
    public void WhenTheEndlessTimerRunsOutThePlayerDiesAndTheSummarySavesTheRecord()
    {
        Level("PowerPlant3");
        LevelInfo level = LevelSetup.CurrentLevelInfo;
        level.endlessInfo.EndlessKillInfo.normalBest = 0;
        LevelSetup.CurrentGameKills = 3;
        TestSetup.Run(19f);
        Assert.Equal(PlayerState.None, PlayerActions.CURRENT.state);
        TestSetup.Run(2f);
        Assert.Equal(PlayerState.Dying, PlayerActions.CURRENT.state);
        TestSetup.Run(6f);
        Assert.Equal(PlayerState.Dead, PlayerActions.CURRENT.state);
        Assert.Contains(SHGUI.current.views, v => v is APPendlesssummary);
        level.endlessInfo.EndlessKillInfo.normalBest = 0;
        Assert.Equal(3, level.LoadLevelKillInfo().normalBest);
    }

    // The player aims at an enemy and presses the hotswitch key: he takes the enemy's place, the enemy is put where
    // he stood and dies as the host's body.
    [Fact]
    public void TheHotswitchKeySwapsThePlayerIntoTheEnemyHeAimsAt()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject enemy = Object.Instantiate(EnemyPrefab(Prefabs()));
        BriraroAiController ai = enemy.GetComponent<BriraroAiController>();
        Transform player = BriraroAiController.Player;
        enemy.transform.position = CameraManager.Instance.GetCrosshairRay().GetPoint(8f) - 1.6f * Vector3.up;
        // What the (inert) animator's start does for a stun: it hears it, to play it.
        ai.OnStun += (BriraroAiController.AnimationEventDelegate)System.Delegate.CreateDelegate(typeof(BriraroAiController.AnimationEventDelegate), ai._animator, "onStun");
        Vector3 head = ai._animator.Head.position, stood = player.position;

        Press(KeyCode.E);
        Assert.True(Vector3.Distance(head, player.position) < 0.01f);
        TestSetup.Run(0.1f);
        // Where he stood, 1.6 below his eyes: on the floor, a hundredth below (PlayerController stands him 1.61 high).
        Assert.True(Vector3.Distance(stood - 1.6f * Vector3.up, enemy.transform.position) < 0.02f);
        Assert.True(ai.DeathInevitable && !ai.IsDead);
        // The hotswitch hands time back to the player's moves: he walks on, and in game time the host's body dies.
        Input.SetKey(KeyCode.W, true);
        TestSetup.Run(1f);
        Assert.True(ai.IsDead);
        // The body's switch back from the host's look runs its course, and then is no longer under way.
        MaterialSwitchEffectManager look = ai.Body.GetComponent<MaterialSwitchEffectManager>();
        TestSetup.Run(5f, () => !look.IsSwitchingEffect);
        Assert.False(look.IsSwitchingEffect);
    }

    // A level script turns the player toward a point above him: the view's pitch rises to it, 45 degrees.
    [Fact]
    public void MakePlayerLookAtRaisesTheViewToAPointAbove()
    {
        Level("LevelTest#59 LabEndless2");
        Transform player = PlayerActions.CURRENT.transform;
        Transform target = new GameObject("LookAt").transform;
        target.position = player.position + new Vector3(0f, 10f, 10f);
        Assets.Scripts.Levels.LevelFlowControl.Instance.MakePlayerLookAt(target);
        TestSetup.Run(3f);
        Assert.Equal(45f, player.GetComponentsInChildren<CameraLook>()[1].rotationY, 1);
    }

    // A one-way mover (noLerping) goes its distance once and stays there.
    [Fact]
    public void AOneWayMoverGoesItsDistanceOnceAndStops()
    {
        TestSetup.FreshScene();
        moveObject mover = new GameObject("Mover").AddComponent<moveObject>();
        mover.newPosY = 2f;
        mover.timeDuringJourney = 1f;
        mover.noLerping = true;
        TestSetup.Run(3f);
        Assert.Equal(2f, mover.transform.position.y, 2);
    }

    // A prop spinning on X alone turns about X; one on Y alone about Y.
    [Fact]
    public void ASpinnerTurnsAboutTheAxisItIsGiven()
    {
        TestSetup.FreshScene();
        TransformObject onX = new GameObject("OnX").AddComponent<TransformObject>();
        onX.rotationX = true;
        onX.rotationSpeed = 45f;
        TransformObject onY = new GameObject("OnY").AddComponent<TransformObject>();
        onY.rotationY = true;
        onY.rotationSpeed = 45f;
        TestSetup.Run(1f);
        Assert.True(Vector3.Distance(Vector3.right, onX.transform.right) < 0.01f);
        Assert.True(Vector3.Distance(Vector3.up, onY.transform.up) < 0.01f);
        Assert.True(Mathf.Abs(onX.transform.up.z) > 0.5f && Mathf.Abs(onY.transform.forward.x) > 0.5f);
    }

    // A crystal made concrete shows the concrete and says it is no longer crystal.
    [Fact]
    public void ACrystalMadeConcreteIsNoLongerCrystal()
    {
        TestSetup.FreshScene();
        ConcreteCrystalController swap = new GameObject("Swap").AddComponent<ConcreteCrystalController>();
        swap.ConcreteContainer = TestSetup.Add<Transform>(swap.gameObject, "Concrete").gameObject;
        swap.CrystalContainer = TestSetup.Add<Transform>(swap.gameObject, "Crystal").gameObject;
        TestSetup.Run(0.1f);
        swap.MakeCrystal();
        swap.MakeConcrete();
        Assert.False(swap.IsCrystal);
        Assert.True(swap.ConcreteContainer.activeSelf && !swap.CrystalContainer.activeSelf);
    }

    // The ULTRA powerup's POWER modifier lasts as long as the powerup.
    [Fact]
    public void ThePowerModifierEndsWithItsPowerup()
    {
        Level("LevelTest#59 LabEndless2");
        new GameObject("Powerup").AddComponent<PowerPowerup>().duration = 0.5f;
        TestSetup.Run(0.1f);
        Assert.True(GameplayModifiers.CURRENT.POWER);
        TestSetup.Run(1f);
        Assert.False(GameplayModifiers.CURRENT.POWER);
    }

    // A blast as a level holds it (Explosion on a renderer) reaches the enemy beside it and not the one 6 m away.
    [Fact]
    public void ABlastKillsTheEnemyWithinItsRadiusAndNotTheOneBeyond()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject prefab = EnemyPrefab(Prefabs());
        BriraroAiController near = Object.Instantiate(prefab).GetComponent<BriraroAiController>();
        BriraroAiController far = Object.Instantiate(prefab).GetComponent<BriraroAiController>();
        near.transform.position = new Vector3(20f, 0f, 1f);
        far.transform.position = new Vector3(20f, 0f, 6f);
        GameObject blast = new GameObject("Explosion");
        blast.AddComponent<MeshRenderer>().material = new Material((Shader)null);
        blast.transform.position = new Vector3(20f, 1.6f, 0f);
        blast.AddComponent<Explosion>();
        TestSetup.Run(1f);
        Assert.True(near.IsDead);
        Assert.False(far.IsDead);
    }

    // The katana's cut finds its targets by rays: the pane in front of the player, a box, is met and cut.
    [Fact]
    public void AKatanaSwingsFromTheKeyAndCutsGlassItsRayMeets()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject prefabs = Prefabs();
        Katana katana = Add<Katana>(prefabs, "Katana");
        Add<Transform>(katana.gameObject, "Container");
        katana.TrailSocket = Add<Transform>(katana.gameObject, "TrailSocket");
        katana.SwingTrailPrefab = Poolable<TrailController>(prefabs, "SwingTrail", 9).gameObject;
        katana.attackingPlaneRange = 2f;
        HandManager.THIS.Pickup(null, katana.gameObject, null);
        TestSetup.Run(1f);
        Shatterable glass = Glass(prefabs);
        glass.transform.position = CameraManager.Instance.GetCrosshairRay().GetPoint(1f);
        Press(KeyCode.F);
        Assert.NotNull(Object.FindObjectOfType<TrailController>());
        Assert.Equal(CachedExplosionState.Finished, glass.state);
    }

    // Handcuffed, the attack key reaches past a wall in reach to the terminal that allows cuffed use behind it.
    [Fact]
    public void HandcuffsUseTheTerminalBehindAWallInReach()
    {
        Level("LevelTest#59 LabEndless2");
        HandCuffsWeapon cuffs = Add<HandCuffsWeapon>(Prefabs(), "HandCuffs");
        Add<Transform>(cuffs.gameObject, "Container");
        cuffs.attackingPlaneRange = 2f;
        HandManager.THIS.Pickup(null, cuffs.gameObject, null);
        TestSetup.Run(1f);
        Ray ray = CameraManager.Instance.GetCrosshairRay();
        new GameObject("Wall").AddComponent<BoxCollider>().transform.position = ray.GetPoint(0.5f);
        InteractiveObject terminal = new GameObject("Terminal").AddComponent<InteractiveObject>();
        terminal.gameObject.AddComponent<BoxCollider>();
        terminal.transform.position = ray.GetPoint(1.5f);
        terminal.CanBeUsedHandCuffed = true;
        Press(KeyCode.F);
        Assert.True(terminal.Used);
    }

    [Fact]
    public void AGrenadeIsThrownArmedAndExplodesAfterItsFuse()
    {
        Level("LevelTest#59 LabEndless2");
        GameObject prefabs = Prefabs();
        HandGrenade grenade = Add<HandGrenade>(prefabs, "Grenade");
        Add<Transform>(grenade.gameObject, "Muzzle");
        Add<Transform>(grenade.gameObject, "MuzzleFlash");
        Add<Transform>(grenade.gameObject, "Container");
        grenade.gameObject.AddComponent<Explosive>();
        GunPickup pickup = Add<GunPickup>(prefabs, "GrenadePickup");
        pickup.gunPrefab = grenade.gameObject;
        pickup.gameObject.AddComponent<Rigidbody>();
        Recorded(pickup.gameObject);
        Explosive fuse = pickup.gameObject.AddComponent<Explosive>();
        fuse.countdown = 0.5f;
        fuse.blastwavePrefab = Add<MeshRenderer>(prefabs, "Blastwave").gameObject;
        fuse.blastwavePrefab.GetComponent<MeshRenderer>().material = new Material((Shader)null);
        grenade.throwawayModel = pickup.gameObject;
        HandManager.THIS.Pickup(null, grenade.gameObject, null);
        TestSetup.Run(1f);

        Press(KeyCode.F);
        Explosive thrown = Folders.Pickups.GetComponentInChildren<Explosive>();
        Assert.Equal(ExplosiveState.Armed, thrown.state);
        Input.SetKey(KeyCode.W, true);
        for (int i = 0; i < 600 && thrown.state == ExplosiveState.Armed; i++)
            EngineLoop.Step(1f / 60f);
        Assert.Equal(ExplosiveState.Exploding, thrown.state);
        Assert.NotNull(GameObject.Find("Blastwave(Clone)"));
        for (int i = 0; i < 600 && thrown != null; i++)
            EngineLoop.Step(1f / 60f);
        Input.SetKey(KeyCode.W, false);
        Assert.True(thrown == null);
    }
}
