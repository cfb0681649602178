/*
 * Builds a voxel level of grid cubes and lets other code add, remove, toggle and look up cubes by
 * grid cell or world position. Hotcraft keeps every live HotcraftCube in one list; each cube owns
 * one generated mesh GameObject sized and placed by gridSize. Start registers the static current
 * instance before generating, and HotcraftCube reads its gridSize and material from that instance,
 * so cubes can only be made after Start has run. rogueGenerate clears an area, turns the
 * generator's integer map into stacked cubes and moves the player to the spawn cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotcraftCube
{
    public int x, y, z;
    public GameObject cube;
    public int id;
    public bool sloped;

    /// <summary>
    /// Takes the next value of the shared id counter, then builds its mesh object through Reset.
    /// </summary>
    public HotcraftCube(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        id = Hotcraft.GetId();
        Destroy();
        Reset();
    }

    public void Reset()
    {
        Destroy();
        // Builds a cube mesh whose side is one grid cell, then places it at the cell index times
        // gridSize, so cell (2,0,-1) with gridSize 0.5 sits at (1,0,-0.5).
        cube = pb_Shape_Generator.CubeGenerator(new Vector3(Hotcraft.current.gridSize, Hotcraft.current.gridSize, Hotcraft.current.gridSize)).gameObject;
        cube.AddComponent<MeshCollider>().convex = false;
        cube.transform.position = new Vector3(x * Hotcraft.current.gridSize, y * Hotcraft.current.gridSize, z * Hotcraft.current.gridSize);
        cube.layer = LayerMask.NameToLayer("Environment");
        cube.GetComponent<Renderer>().material = Hotcraft.current.blockMaterial;
    }

    public void Destroy()
    {
        if (cube != null) GameObject.Destroy(cube);
    }
}

public class Hotcraft : MonoBehaviour
{
    public static Hotcraft current = null;

    public Material blockMaterial;
    public float gridSize = 0.5f;
    private HotCraftGenerator generator = new HotCraftGenerator(0.15f, 5);

    public List<HotcraftCube> cubes;

    static int id;

    void Start()
    {
        current = this;
        cubes = new List<HotcraftCube>();
      
        rogueGenerate();
    }

    public void rogueGenerate()
    {
  
        // Clears cells x and z from -30 to 29 and y from 0 to 6 before placing new cubes.
        for (int x = -30; x < 30; x++)
        {
            for (int z = -30; z < 30; z++)
            {
                for (int y = 0; y < 7; y++)
                {
                    RemoveCube(x, y, z);
                }
            }
        }

        generator.generate(7, 7);
        int[,] map = generator.getMap();
        int h = 0;
        for (int x = 0; x < map.GetLength(0); x++)
            for (int z = 0; z < map.GetLength(1); z++)
            {
                // Every map cell gets a floor cube at y 0, shifted by -30 on x and z.
                AddCube(x - 30, 0, z - 30);
                if (map[x, z] > 0)
                {
                    h = map[x, z];
                    for (int y = 0; y < 8; y++)
                    {
                        // Tests the lowest bit of h. Each of the eight low bits of the map value
                        // marks a cube at height 1+y, so a value of 5 (binary 101) gives cubes at
                        // heights 1 and 3.
                        if ((h & ((1 << 0) >> 0)) == (1 << 0))
                        {
                            AddCube(x - 30, 1 + y, z - 30);
                        }
                        h >>= 1;
                    }
                }
            }
        int[] spawn = generator.getSpawn();
        // The spawn cell goes through the same -30 shift as the cubes and is scaled to world
        // units, with the player placed at height 8.
        GameObject.Find("_Player").transform.position = new Vector3((spawn[0] - 30) * gridSize, 8, (spawn[1] - 30) * gridSize);
    }

    /// <summary>
    /// Counter shared by all cubes; the first id returned is 1.
    /// </summary>
    public static int GetId()
    {
        id++;
        return id;
    }

    public void ToggleCubeInWorld(float x, float y, float z)
    {
        if (GetCubeInWorld(x, y, z) != null) RemoveCubeInWorld(x, y, z);
        else AddCubeInWorld(x, y, z);
    }

    public void AddCubeInWorld(float x, float y, float z)
    {
        AddCube(AlignToGrid(x), AlignToGrid(y), AlignToGrid(z));
    }

    public void RemoveCubeInWorld(float x, float y, float z)
    {
        RemoveCube(AlignToGrid(x), AlignToGrid(y), AlignToGrid(z));
    }

    public HotcraftCube GetCubeInWorld(float x, float y, float z)
    {
        return GetCube(AlignToGrid(x), AlignToGrid(y), AlignToGrid(z));
    }

    /// <summary>
    /// Converts a world coordinate to a cell index: with gridSize 0.5, 1.3 becomes 2.6, which
    /// rounds to 3. Mathf.Round sends a value exactly halfway between two integers to the even one.
    /// </summary>
    public int AlignToGrid(float v)
    {
        return (int)Mathf.Round(v / gridSize);
    }

    public void AddCube(int x, int y, int z)
    {
        // Does nothing if the cell is already occupied, so each cell holds at most one cube.
        if (GetCube(x, y, z) == null) cubes.Add(new HotcraftCube(x, y, z));
    }

    public void RemoveCube(int x, int y, int z)
    {
        var c = GetCube(x, y, z);
        if (c != null)
        {
            c.Destroy();
            cubes.Remove(c);
        }
    }

    public HotcraftCube GetCube(int x, int y, int z)
    {
        // Linear scan of the whole list, so lookups grow with the cube count.
        for (int i = 0; i < cubes.Count; i++)
        {
            if (cubes[i].x == x && cubes[i].y == y && cubes[i].z == z)
            {
                return cubes[i];
            }
        }

        return null;
    }

    public HotcraftCube GetCube(pb_Object cube)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            // Matches by the pb_Object id on each cube's mesh object, not by grid position.
            if (cubes[i].cube.GetComponent<pb_Object>().id == cube.id)
            {
                return cubes[i];
            }
        }

        return null;
    }

    void Update()
    {
        // GetKey stays true on every frame while the key is held, so regeneration repeats each
        // frame.
        if (Input.GetKey(KeyCode.Return))
        {
            rogueGenerate();
        }
    }
}
