using Assets.Scripts.Other;
using UnityEngine;

/// <summary>
/// Copies the local pose of Source's bones onto the bones of the same name under this object; the
/// animator calls UpdateBones once a frame after it has posed the body.
/// </summary>
public class BriraroAiPoser : MonoBehaviour
{
	public Transform Source;

	public Transform Root;

	Transform[] sourceBones;

	Transform[] targetBones;

	public void UpdateBones()
	{
		if (Source == null || Root == null)
		{
			return;
		}
		if (sourceBones == null)
		{
			MatchBones();
		}
		for (int i = 0; i < sourceBones.Length; i++)
		{
			if (targetBones[i] != null)
			{
				targetBones[i].localPosition = sourceBones[i].localPosition;
				targetBones[i].localRotation = sourceBones[i].localRotation;
			}
		}
	}

	void MatchBones()
	{
		sourceBones = Source.GetComponentsInChildren<Transform>();
		targetBones = new Transform[sourceBones.Length];
		for (int i = 0; i < sourceBones.Length; i++)
		{
			GameObject bone = Root.gameObject.GetFirstChildByNameRecursive(sourceBones[i].name);
			targetBones[i] = bone != null ? bone.transform : null;
		}
	}
}
