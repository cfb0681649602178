using UnityEngine;

/// <summary>
/// Random block map for Hotcraft. Each cell of the map holds a bit mask of the layers filled above
/// the floor (bit k is layer k); a cell is built on with chance blockChance and gets layers from the
/// lowest maxLayers. The spawn is a random empty cell, or cell 0,0 when none is empty.
/// </summary>
public class HotCraftGenerator
{
	readonly float blockChance;
	readonly int maxLayers;
	int[,] map = new int[0, 0];
	int[] spawn = new int[2];

	public HotCraftGenerator(float blockChance, int maxLayers)
	{
		this.blockChance = blockChance;
		this.maxLayers = maxLayers;
	}

	public void generate(int width, int depth)
	{
		map = new int[width, depth];
		for (int x = 0; x < width; x++)
		{
			for (int z = 0; z < depth; z++)
			{
				if (Random.value < blockChance)
				{
					map[x, z] = Random.Range(1, 1 << maxLayers);
				}
			}
		}
		spawn = PickSpawn();
	}

	int[] PickSpawn()
	{
		int width = map.GetLength(0);
		int depth = map.GetLength(1);
		for (int tries = 0; tries < width * depth; tries++)
		{
			int x = Random.Range(0, width);
			int z = Random.Range(0, depth);
			if (map[x, z] == 0)
			{
				return new[] { x, z };
			}
		}
		return new[] { 0, 0 };
	}

	public int[,] getMap()
	{
		return map;
	}

	public int[] getSpawn()
	{
		return spawn;
	}
}
