using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its objects and clock in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    // Before any test: saves go to a fresh folder, never into the player's own save, and the prefabs that
    // the game loads by path are registered as the host registers them.
    [ModuleInitializer]
    internal static void Prepare()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        Prefabs.Register();
    }

    // A fresh engine whose errors fail the test, with analytics off and no level current or loading.
    internal static void FreshScene()
    {
        EngineLoop.Reset();
        EngineLoop.RethrowExceptions = true;
        MainDebug.AnalyticsActive = false;
        LevelSetup.CurrentLevelInfo = null;
        APPlaunchlevel.IsLoadingAlreadyInProgress = false;
    }

    // Runs the engine's frames, 60 to a second of real time, for the given seconds or until the condition holds.
    internal static void Run(float seconds, Func<bool> until = null)
    {
        for (float t = 0f; t < seconds && (until == null || !until()); t += 1f / 60f)
            EngineLoop.Step(1f / 60f);
    }

    // The terminal with what its apps reach: sounds (the AudioManager, whose Update follows a player, stays off),
    // shader values and camera effects.
    internal static SHGUI NewTerminal()
    {
        new GameObject("AudioManager").AddComponent<AudioManager>().enabled = false;
        new GameObject("GlobalShaderValueControl").AddComponent<GlobalShaderValueControl>();
        new GameObject("CameraEffectsManager").AddComponent<Utilities.CameraEffects.CameraEffectsManager>();
        SHGUI gui = new GameObject("SHGUI").AddComponent<SHGUI>();
        Run(1f / 60f);
        return gui;
    }

    internal static T Add<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    internal static T Poolable<T>(GameObject prefabs, string name, int id) where T : Component
    {
        T component = Add<T>(prefabs, name);
        PoolableObject poolable = component.gameObject.AddComponent<PoolableObject>();
        poolable.ID = id;
        poolable.LanridorThisArray = new LanridorThis[0];
        if (component is IPoolable)
            poolable.PoolableComponents.Add(component);
        return component;
    }

    // A bullet prefab as a gun holds it: pooled, with its collider, body, renderer and sound.
    internal static GameObject BulletPrefab(GameObject prefabs)
    {
        Bullet bullet = Poolable<Bullet>(prefabs, "Bullet", 7);
        GameObject go = bullet.gameObject;
        go.layer = LayerMask.NameToLayer("Bullets");
        bullet.BulletCollider = go.AddComponent<SphereCollider>();
        bullet.BulletRigidbody = go.AddComponent<Rigidbody>();
        bullet.MeshRenderer = go.AddComponent<MeshRenderer>();
        bullet.AudioSource = go.AddComponent<AudioSource>();
        bullet.Trail = Add<TrailSocket>(go, "Trail");
        bullet.Trail.gameObject.SetActive(false);
        bullet.Trail.TrailPrefab = Poolable<TrailSimpleStretch>(prefabs, "Trail", 8).gameObject;
        bullet.sliceParticlesPrefab = Poolable<Transform>(prefabs, "SliceParticles", 10).gameObject;
        return go;
    }

    // An enemy as a factory holds it (the parts its controller, animator and body read), armed with a pistol
    // that fires pooled bullets. Animation is inert, so its animator object stays off.
    internal static GameObject EnemyPrefab(GameObject prefabs)
    {
        BriraroAiController c = Add<BriraroAiController>(prefabs, "Enemy");
        GameObject enemy = c.gameObject;
        c._agent = enemy.AddComponent<NavMeshAgent>();
        c._rigidbody = enemy.AddComponent<Rigidbody>();
        c._obstruction = enemy.AddComponent<CapsuleCollider>();
        // Stunned, it falls as a brick onto what its rays meet on the Environment layer.
        c._brick = Add<BoxCollider>(enemy, "Brick").gameObject;
        c._brick.SetActive(false);
        c.groundLayers = LayerMask.GetMask("Environment");
        c._direction = Add<Transform>(enemy, "Direction");
        c._eyes = Add<Transform>(enemy, "Eyes");
        c._eyes.localPosition = new Vector3(0f, 1.6f, 0f);
        c.NavigationTarget = Add<Transform>(enemy, "NavigationTarget");
        c.aimTarget = Add<Transform>(enemy, "AimTarget");
        c.aimTarget.localPosition = new Vector3(0f, 1.4f, 1f);
        c.animationAimTarget = Add<Transform>(enemy, "AnimationAimTarget");
        c.animationAimTarget.localPosition = new Vector3(0f, 1.4f, 1f);
        c.ghostPrefab = Add<Transform>(prefabs, "Ghost").gameObject;
        c.predictiveAimingChance = 0f;
        BriraroAiBody body = Add<BriraroAiBody>(enemy, "Body");
        c.Body = body.transform;
        c.enemyBody = body;
        body.controller = c;
        body.head = Add<BriraroAiBodyPart>(body.gameObject, "Head");
        body.head.isHead = true;
        body.head.RemoveBodyPartOnBulletCollision = false;
        body.head.BodyPartMeshCutter = body.head.gameObject.AddComponent<BodyPartMeshCutter>();
        // The head sits at eye height on the Enemies layer, where the hotswitch's ray looks for bodies.
        body.head.gameObject.layer = LayerMask.NameToLayer("Enemies");
        body.head.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        body.head.gameObject.AddComponent<SphereCollider>();
        BriraroAiAnimator animator = Add<BriraroAiAnimator>(enemy, "Animator");
        animator.gameObject.SetActive(false);
        animator.animator = animator.gameObject.AddComponent<Animator>();
        animator.gameObject.AddComponent<EnemySpawnEffect>();
        body.gameObject.AddComponent<EnemySpawnEffect>();
        // The body's own animator, which the mesh cutter stops when the body breaks.
        body.gameObject.AddComponent<Animator>();
        body.bodyMeshCutter = body.gameObject.AddComponent<BodyMeshCutter>();
        body.head.BodyPartMeshCutter.Parent = body.bodyMeshCutter;
        // The glow of a shattered part fades in and out.
        body.bodyMeshCutter.HDRFadeInCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 1f));
        body.bodyMeshCutter.HDRFadeOutCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0f));
        // The body's look, which the hotswitch turns black and back.
        MaterialSwitchEffect skin = Add<MaterialSwitchEffect>(body.gameObject, "Skin");
        skin.gameObject.AddComponent<MeshRenderer>().material = new Material((Shader)null);
        skin.Renderer = skin.gameObject.AddComponent<RendererWrapper>();
        skin.Renderer.Renderer = skin.GetComponent<MeshRenderer>();
        skin.Manager = body.gameObject.AddComponent<MaterialSwitchEffectManager>();
        skin.Manager.MaterialSwitchEffects.Add(skin);
        animator.mind = c;
        animator.Head = body.head.transform;
        animator.LookAtIK = animator.gameObject.AddComponent<BriraroAiLookAtController>();
        animator.meleeWeaponIK = Add<RootMotion.FinalIK.FullBodyBipedIK>(animator.gameObject, "MeleeWeaponIK");
        WeaponSocket socket = Add<WeaponSocket>(enemy, "PistolSocket");
        socket.WeaponType = WeaponType.Pistol;
        socket.transform.localPosition = new Vector3(0.2f, 1.3f, 0.3f);
        animator.WeaponSockets.Add(socket);
        c._animator = animator;
        c.AimTargetComponent = c.animationAimTarget.gameObject.AddComponent<AimTarget>();
        c.AimTargetComponent.Animator = animator;
        c.AimTargetComponent.Target = c.aimTarget;
        GunBriraroAiWeapon gun = Add<GunBriraroAiWeapon>(prefabs, "EnemyPistol");
        gun.attackDelay = 0.2f;
        gun.bulletSpawnPoint = Add<Transform>(gun.gameObject, "BulletSpawnPoint");
        gun.bulletSpawnPoint.localPosition = Vector3.forward;
        gun.pickupPrefab = Add<Transform>(prefabs, "EnemyPistolPickup").gameObject;
        gun.bulletPrefab = BulletPrefab(prefabs);
        c.PistolWeaponPrefab = gun.gameObject;
        // Its fists: a host that the player leaves unarmed holds them.
        c.MeleeWeaponPrefab = Add<MeleeBriraroAiWeapon>(prefabs, "EnemyFists").gameObject;
        return enemy;
    }
}
