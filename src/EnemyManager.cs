/*
 * Lazily created singleton that tracks registered actors in EnemiesList and calls
 * CheckWinCondition once the last actor is removed. The constructor runs Start, which creates
 * fresh lists, copies DesiredEnemyCount into QueuedEnemyCount and looks up the Player-tagged
 * transform. If no active Player-tagged object exists, FindWithTag returns null and the first
 * GetInstance throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager
{
    public int DesiredEnemyCount = 4;

    public int QueuedEnemyCount = 20;

    public List<GameObject> EnemyPrefabs;

    public List<object> EnemiesList;

    private EnemyManager()
    {
        this.Start();
    }

    private void Start()
    {
        this.EnemiesList = new List<object>();
        this.EnemyPrefabs = new List<GameObject>();
        this.QueuedEnemyCount = this.DesiredEnemyCount;
        if (this.player == null)
        {
            this.player = GameObject.FindWithTag("Player").transform;
        }
    }

    public static EnemyManager GetInstance()
    {
        // Builds the instance on first call; after ResetInstance the next call builds a new one
        // and re-runs Start.
        return EnemyManager.em ?? (EnemyManager.em = new EnemyManager());
    }

    public static void ResetInstance()
    {
        EnemyManager.em = null;
    }

    public void RegisterActor(object aActor)
    {
        this.EnemiesList.Add(aActor);
    }

    public void RemoveActor(object aActor)
    {
        this.EnemiesList.Remove(aActor);
        // GetEnemiesInQueueCount returns 0 every time, so this reduces to the list becoming empty.
        if (this.EnemiesList.Count == 0 && this.GetEnemiesInQueueCount() == 0)
        {
            this.CheckWinCondition();
        }
    }

    private void CheckWinCondition()
    {
    }

    public int GetEnemiesInQueueCount()
    {
        int num = 0;
        return num;
    }

    public EnemyManager.OnEnemiesKilledEndedDelegate OnEnemiesKilledEnded;

    private EnemyManager.OnEnemiesKilledEndedDelegate bar;

    private Transform player;

    private static EnemyManager em;

    public delegate void OnEnemiesKilledEndedDelegate();
}
