/*
 * Fills a grid around its own position with cubes, either copies of ServerContentObject or plain
 * cube primitives, in a layout that repeats for the same cubeChanceSeed. Cells farther from the
 * centre are less likely to get a cube, and the centre column from layer 0 up stays empty. Only
 * cubes in the inner 3 by 3 columns get a destructible block. Generate calls Clear first, so each
 * run replaces the previous layout.
 */
using UnityEngine;

public class piCyberSpaceTool : MonoBehaviour
{
    public int cubeChanceSeed = 0;

    public int repeatCount = 1;
    public int gridLayerWidth = 1;
    public int gridLayerHeight = 1;
    public Material material;
    public GameObject ServerContentObject;

    public float cubeSize = 4f;
    public float emptySize = 4f;

    public float cubeChance = 1f;

    void Start ()
    {
    }

    public void Clear ()
    {
        int children = transform.childCount;
        for ( int i = 0; i < children; ++i )
        {
            // DestroyImmediate removes the child at once and shifts the rest down, so index 0 is
            // taken each time, for the count read before the loop.
            DestroyImmediate( transform.GetChild(0).gameObject );
        }
    }

    public void RandomizeSeed ()
    {
        cubeChanceSeed = (int)(Random.value * 2147483647f );
    }

    public void Generate ()
    {
        Clear ();

        // Seeding Unity's Random means the same seed and settings reproduce the same layout.
        Random.seed = cubeChanceSeed;

        // With repeatCount, gridLayerWidth and gridLayerHeight all 1, this visits 27 cells, and 2
        // of them are skipped below.
        for (int i = -repeatCount; i <= repeatCount; ++i )
        for (int w = -gridLayerWidth; w <= gridLayerWidth; ++w )
        for (int h = -gridLayerHeight; h <= gridLayerHeight; ++h )
        {
            // Exception for player. There is no need to create cube for him.
            if ( w == 0 && h == 0 && i >= 0 )
            {
                continue;
            }

            AddCube(w, i, h);
        }
    }

    private void AddCube (int x, int y, int z)
    {
        Vector3 pos = transform.position + new Vector3( x * (emptySize + cubeSize), y * (emptySize + cubeSize), z * (emptySize + cubeSize) );

        // Example with cubeChance 1 and the default spacing of 8: the cell at x = 1 is 8 units
        // out, adds 0.16, and gets a cube only when Random.value is at most 0.84. Past 50 units
        // the distance term alone exceeds 1.
        if ( Random.value + Vector3.Distance(pos, transform.position) / 50f > cubeChance )
        {
            return;
        }
        
        GameObject go = null;
        
        if ( ServerContentObject != null )
        {
            go = GameObject.Instantiate <GameObject>( ServerContentObject );
            go.AddComponent<BoxCollider>();
        }
        else
        {
            go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        }

        go.transform.position = pos;
        go.transform.localScale = new Vector3( cubeSize, cubeSize, cubeSize );
        go.transform.parent = transform;

        if ( x == -1 || x == 0 || x == 1 )
        if ( z == -1 || z == 0 || z == 1 )
        {
            go.AddComponent<piCyberSpaceDestructibleBlock>();
        }

        go.GetComponent<Renderer>().material = material;
    }
		
    void Update ()
    {
    }
}
