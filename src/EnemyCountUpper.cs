/*
 * Counts the frames where the live enemy count drops and shows the running total; several kills in
 * one frame add only one.
 */
using UnityEngine;

public class EnemyCountUpper : MonoBehaviour
{
	void Start()
	{
	
	}
	
	int EnemiesLastFrame;
	int count;
	void Update()
	{
		int zombiesCount = BriraroAiManager.CURRENT.controllers.Count;
		if (zombiesCount < EnemiesLastFrame)
		{
			count ++;
			string toDisplay = count + string.Empty;
			TextManager.DisplayQuick(toDisplay, 0.4f);
		}
		EnemiesLastFrame = zombiesCount;
	}
}
