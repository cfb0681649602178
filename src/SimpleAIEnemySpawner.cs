/*
 * Keeps enemies tagged "Enemy" topped up to DesiredEnemyCount, using the child transforms as spawn
 * points. Start resets the shared kill counter.
 */
using System;
using UnityEngine;

public class SimpleAIEnemySpawner : MonoBehaviour
{
    public GameObject enemyPrefab;
    public int DesiredEnemyCount = 3;
    void Start ()
    {
        SimpleAIEnemy.TOTALKILLS = 0;
    }
    void Update()
    {

        // At most one enemy is spawned per frame. A random spawn point within 8 units of the
        // player is skipped and tried again next frame.
        if (transform.childCount > 0 && GameObject.FindGameObjectsWithTag("Enemy").Length < DesiredEnemyCount )
        {
                Vector3 spawnPos = GetRandomSpawnPoint().position;
                GameObject player = GameObject.FindWithTag("Player");
                var dist = (spawnPos - player.transform.position).magnitude;
                if (dist > 8)
                {
                    Instantiate(enemyPrefab, spawnPos, Quaternion.identity);
                }
            
        }
    }
    public Transform GetRandomSpawnPoint()
    {
        return transform.GetChild(UnityEngine.Random.Range(0, transform.childCount));
    }
    /// <summary>
    /// Falls back to the spawner's own transform when it has no children or none is closer than
    /// 1999 units.
    /// </summary>
    public Transform GetNearestSpawnPoint(Vector3 p)
    {
        float minDist = 1999;
        float dist;
        Transform result = transform;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            dist = (t.position - p).magnitude;
            if(dist < minDist)
            {
                minDist = dist;
                result = t;
            }
        }
        return result;
    }
}
