/*
 * Each frame the live enemy count drops, shows how many enemies remain, including those the
 * spawners have yet to create.
 */
using UnityEngine;

public class EnemyCountDowner : MonoBehaviour
{
	void Start()
	{
	
	}
	
	int EnemiesLastFrame;

	void Update()
	{
		int zombiesCount = BriraroAiManager.CURRENT.controllers.Count;
		if (zombiesCount < EnemiesLastFrame)
		{
			string toDisplay = BriraroAiManager.CURRENT.GetEnemyCountWithSpawners() + string.Empty;
			TextManager.DisplayQuick(toDisplay, 0.4f);
		}
		EnemiesLastFrame = zombiesCount;
	}
}
