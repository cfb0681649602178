/*
 * On Awake, activates the LevelFlowControlH4x0rR00m descendant of LevelFlowControls if one exists.
 */
using UnityEngine;

public class HackerRoom : HackerControlBase
{
	private void Awake()
	{
        GameObject rootOfflows = GameObject.Find("LevelFlowControls");
        // Passing true includes inactive descendants, so a disabled flow object is still found.
        Transform[] FindAll = rootOfflows.GetComponentsInChildren<Transform>(true);
		Transform LevelFlow = System.Linq.Enumerable.FirstOrDefault(FindAll, x => x.gameObject.name == "LevelFlowControlH4x0rR00m");
		if (LevelFlow != null)
		{
			LevelFlow.gameObject.SetActive(true);
		}
	}

	private void Update()
	{
	}
}
