using System;
using System.IO;
using System.Linq;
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

    public static void Init() { }

    // Runs the engine's frames, 60 to a second of real time, for the given seconds.
    internal static void Run(float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 60f)
            EngineLoop.Step(1f / 60f);
    }

    // The engine's part: a ray meets the enabled colliders of the target that lie on it (within half a unit) and, if
    // there is a floor, a ray pointing down meets it at that height; each on a layer the mask allows, at its distance.
    internal static void Aim(GameObject target, float? floor = null)
    {
        Collider ground = new GameObject("Floor").AddComponent<BoxCollider>();
        ground.gameObject.layer = LayerMask.NameToLayer("Environment");
        Physics.RayHits = (origin, direction, maxDistance, layerMask) =>
        {
            var hits = (target == null ? new Collider[0] : target.GetComponentsInChildren<Collider>())
                .Select(c => new RaycastHit { point = c.transform.position, distance = Vector3.Dot(c.transform.position - origin, direction), collider = c })
                .Where(h => Vector3.Distance(origin + direction * h.distance, h.point) < 0.5f);
            float down = floor == null || direction.y >= 0f ? -1f : (floor.Value - origin.y) / direction.y;
            hits = hits.Append(new RaycastHit { point = origin + direction * down, normal = Vector3.up, distance = down, collider = ground });
            return hits.Where(h => h.collider.enabled && h.distance >= 0f && h.distance <= maxDistance && (layerMask & 1 << h.collider.gameObject.layer) != 0).ToArray();
        };
    }
}
