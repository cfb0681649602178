using UnityEngine;

/// <summary>
/// A component on a BriraroAiFactory's SpawnListener object; told of every enemy the factory
/// spawns.
/// </summary>
public interface ISpawnListener
{
    void OnEnemySpawned(GameObject enemy);
}
