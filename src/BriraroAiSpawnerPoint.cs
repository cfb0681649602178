using UnityEngine;

/// <summary>
/// Marks a place where a BriraroAiSpawner may bring in an enemy.
/// </summary>
public class BriraroAiSpawnerPoint : MonoBehaviour
{
}
