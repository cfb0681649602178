/*
 * Starts the spawn dissolve on an enemy's body parts. With SkipEffect, Start just enables and
 * resets every part's renderer wrapper. Otherwise, Update waits Delay scaled seconds and then
 * walks the part graph from the head, adding an EnemyBodyPartSpawnEffect to each reachable part.
 * SpawnEffectsCount rises per added effect and falls as each effect finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnEffect : MonoBehaviour
{
	private BodyMeshCutter bodyMeshCutter;

	public float Delay = 0.25f;

	public bool SkipEffect;

	private bool spawn;

	public int SpawnEffectsCount;

	private void Start()
	{
		bodyMeshCutter = base.gameObject.GetComponent<BodyMeshCutter>();
		if (SkipEffect)
		{
			for (int i = 0; i < bodyMeshCutter.GetBodyPartMeshCutters().Count; i++)
			{
				BodyPartMeshCutter bodyPartMeshCutter = bodyMeshCutter.GetBodyPartMeshCutters()[i];
				RendererWrapper component2 = bodyPartMeshCutter.GetComponent<RendererWrapper>();
				component2.enabled = true;
				component2.material.Reset();
			}
		}
		else
		{
			spawn = true;
		}
	}

	private void Update()
	{
		if (spawn)
		{
			Delay -= Time.deltaTime;
			if (Delay <= 0f)
			{
				SetupSpawnEffect(BodyMeshCutter.BodyPart.Head, 0f, new List<BodyMeshCutter.BodyPart>());
				spawn = false;
			}
		}
	}

	public void SetupSpawnEffect(BodyMeshCutter.BodyPart bodyPartId, float timeOffset, List<BodyMeshCutter.BodyPart> bodyParts, bool reversed = false)
	{
		BodyPartMeshCutter bodyPart = bodyMeshCutter.GetBodyPart(bodyPartId);
		if (!(bodyPart == null))
		{
			EnemyBodyPartSpawnEffect enemyBodyPartSpawnEffect = bodyPart.gameObject.AddComponent<EnemyBodyPartSpawnEffect>();
			enemyBodyPartSpawnEffect.Parent = this;
			SpawnEffectsCount++;
			enemyBodyPartSpawnEffect.TimeOffset = timeOffset;
			enemyBodyPartSpawnEffect.reversed = reversed;
			// The part is marked visited before recursion, so cycles in ConnectedBodyParts
			// terminate and each part gets one effect per walk, all sharing timeOffset.
			bodyParts.Add(bodyPartId);
			for (int i = 0; i < bodyPart.ConnectedBodyParts.Count; i++)
			{
				BodyMeshCutter.BodyPart bodyPart2 = bodyPart.ConnectedBodyParts[i];
				if (!bodyParts.Contains(bodyPart2))
				{
					SetupSpawnEffect(bodyPart2, timeOffset, bodyParts, reversed);
				}
			}
		}
	}

	/// <summary>
	/// Skips the part graph and adds a zero-offset effect to each active Renderer under this
	/// object.
	/// </summary>
	public void SetupSpawnEffect(bool reversed = false)
	{
		Renderer[] componentsInChildren = base.gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			EnemyBodyPartSpawnEffect enemyBodyPartSpawnEffect = renderer.gameObject.AddComponent<EnemyBodyPartSpawnEffect>();
			enemyBodyPartSpawnEffect.Parent = this;
			SpawnEffectsCount++;
			enemyBodyPartSpawnEffect.TimeOffset = 0f;
			enemyBodyPartSpawnEffect.reversed = reversed;
		}
	}
}
