/*
 * Keeps a static list of living enemies for distance queries: each enemy adds itself in Start and
 * removes itself in Kill. The list is created in Awake, so registration only works once a manager
 * exists in the scene. Each frame it writes every enemy's behaviour type to the debug text.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleAIEnemyManager : MonoBehaviour
{
    static List<SimpleAIEnemy> enemies;
    void Awake()
    {
        enemies = new List<SimpleAIEnemy>();
    }
	void Start ()
    {

	}

    public static List<SimpleAIEnemy> GetEnemiesInDistance(Vector3 position, float distance)
    {
        var nearbyEnemies = new List<SimpleAIEnemy>();
        for(int i = 0; i < enemies.Count; i++)
        {
            // Uses strict less-than, so an enemy exactly at the given distance is left out.
            if ((enemies[i].transform.position - position).magnitude < distance)
                nearbyEnemies.Add(enemies[i]);
        }
        return nearbyEnemies;
    }

    public static void RegisterEnemySpawn(SimpleAIEnemy enemy)
    {
        enemies.Add(enemy);
        
    }
    public static void RegisterEnemyDeath(SimpleAIEnemy enemy)
    {
        
        enemies.Remove(enemy);
    }

    void Update()
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            DebugText.WriteLine("enemy: " + enemies[i].BehaviourType.ToString());
        }
    }
}
