/*
 * Latches on once all Terminals report Used. Then, each time the countdown expires, it kills the
 * first listed enemy's body, shatters its head and cuts every body part beneath it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Once every terminal in Terminals is used, kills and shatters one enemy every 0.2 seconds for as
/// long as BriraroAiManager.CURRENT has controllers.
/// </summary>
public class MindBlower : MonoBehaviour
{
	public List<InteractiveObject> Terminals;

	/// <summary>
	/// Never cleared once set, so it stays on even if a terminal later reads as unused.
	/// </summary>
	private bool activated;

	private float timer = -0.2f;

	private void Start()
	{
	}

	private void Update()
	{
		bool flag = true;
		// An empty Terminals list leaves flag true, so the component activates on the first frame.
		for (int i = 0; i < Terminals.Count; i++)
		{
			if (!Terminals[i].Used)
			{
				flag = false;
			}
		}
		if (flag)
		{
			activated = true;
		}
		if (activated)
		{
			timer -= Time.deltaTime;
			if (timer < 0f && BriraroAiManager.CURRENT.controllers.Count > 0)
			{
				timer = 0.2f;
				ShatterRandom();
			}
			
		}
	}

	private void ShatterRandom()
	{
		BriraroAiController briraroAiController = BriraroAiManager.CURRENT.controllers[0];
		briraroAiController.Body.GetComponent<BriraroAiBody>().Kill();
		briraroAiController.Body.GetComponent<BodyMeshCutter>().GetBodyPart(BodyMeshCutter.BodyPart.Head).RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, true, 0f);
		briraroAiController.Body.GetComponent<BodyMeshCutter>().ExplosionForce = 1000f;
		BodyPartMeshCutter[] componentsInChildren = briraroAiController.Body.GetComponent<BodyMeshCutter>().GetComponentsInChildren<BodyPartMeshCutter>();
		BodyPartMeshCutter[] array = componentsInChildren;
		foreach (BodyPartMeshCutter x in array)
		{
			// Random.value above 0.9 picks cut mode 1, about one part in ten; otherwise mode 3 is
			// used.
			x.RemoveBodyPart((BodyPartMeshCutter.CutMode)((UnityEngine.Random.value > 0.9f) ? 1 : 3), true, true, 0f);
		}
	}
}
