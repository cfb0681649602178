using System;
using UnityEngine;

/// <summary>
/// One kind of corridor chunk for piCyberCorridorTool: the symbol that stands for it in a sequence
/// and the prefab it builds.
/// </summary>
[Serializable]
public class piCyberCorridorSegment
{
	public string symbol;

	public GameObject prefab;
}
