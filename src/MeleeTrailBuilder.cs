/*
 * Builds a two-edged ribbon trail for a melee weapon between two child transforms, parentA and
 * parentB, using ring buffers from TrailBuilder. Each Update, once timer passes fragmentLifetime,
 * CreateFragment writes one world-space vertex pair plus UVs, normals and a centerpoint, and
 * LinkFragment joins it to the previous pair with a quad. Each Update then calls RebuildMesh and
 * sends the current ends to both trail materials. When isActive is false, new pairs collapse to a
 * point and the ends passed to the shaders drift along the last swing direction.
 */
using UnityEngine;

public class MeleeTrailBuilder : TrailBuilder
{
    [SerializeField]
    protected Transform parentA;
    [SerializeField]
    protected Transform parentB;
    [System.NonSerialized]
    public bool isActive;

    protected Vector3 lastParentAPosition;
    protected Vector3 lastParentBPosition;

    protected Vector3 currentParentAPosition;
    protected Vector3 currentParentBPosition;

    protected Vector3 predictiveParentDirection;

    protected float timer = 0.0f;

    protected float uvOffset;

    //---------

    protected override void Awake()
    {
        MAX_FRAGMENTS = 30;
        base.Awake();
        sides = 2;
        // The MeleeWeapon must sit on this object's grandparent; if it is missing, GetComponent
        // returns null and this call throws.
        transform.parent.parent.GetComponent<MeleeWeapon>().SetTrail(this);

        trail.GetComponent<Renderer>().material.SetFloat("_Circumradius", circumradius);
        trail2.GetComponent<Renderer>().material.SetFloat("_Circumradius", circumradius);

    }

    protected override void Update()
    {
        // Time.unscaledDeltaTime is used, so fragments keep their spacing in time when
        // Time.timeScale changes.
        if (parentA != null && parentB != null && timer > fragmentLifetime)
        {
            CreateFragment();
            LinkFragment();
            timer = 0;
        }

        timer += Time.unscaledDeltaTime;

        RebuildMesh();

        UpdateFragments();
    }


    protected override void CreateTables()
    {
        // With sides = 2 and MAX_FRAGMENTS = 30 this gives 60 vertices and 174 triangle indices:
        // one two-triangle quad between each of the 29 consecutive pairs.
        vertices        = new Vector3[sides * MAX_FRAGMENTS];
        triangles       = new int[6 * (MAX_FRAGMENTS - 1)];
        uvs             = new Vector2[sides * MAX_FRAGMENTS];
        normals         = new Vector3[sides * MAX_FRAGMENTS];
        centerpoints    = new Vector3[MAX_FRAGMENTS];
    }

    protected override void CreateFragment()
    {
        // The parent's world position and rotation, with unit scale, map the local positions of A
        // and B into world space.
        Matrix4x4 parentMatrix = Matrix4x4.TRS(parent.position, parent.rotation, Vector3.one);

        Vector3 a = parentA.localPosition;
        Vector3 b = parentB.localPosition;

        if (!isActive)
        {
            // Both vertices sit on the midpoint, so fragments added while inactive have zero width
            // and the trail tapers to a line.
            Vector3 trailCenter = (parentA.localPosition + parentB.localPosition)/2;

            a = trailCenter;
            b = trailCenter;
        } 

        #region centerpoints
        centerpoints[centIndex] = parent.position;
        centIndex++;
        if (centIndex >= centerpoints.Length)
        {
            centIndex = 0;
        }
        #endregion

        #region vertices
        // vertices.Length is even, so after wrapping, edge A always lands on an even index and
        // edge B on the following odd one.
        vertices[vertIndex] = parentMatrix.MultiplyPoint3x4(a);
        vertIndex++;
        if (vertIndex >= vertices.Length)
        {
            vertIndex = 0;
        }
        vertices[vertIndex] = parentMatrix.MultiplyPoint3x4(b);
        vertIndex++;
        if (vertIndex >= vertices.Length)
        {
            vertIndex = 0;
        }
        #endregion

        #region uvs
        // U advances 0.05 per fragment (uvOffset / 2), and V is 0 on edge A and 1 on edge B.
        uvOffset += 0.1f;


        for(int i = 0; i < 2; i++)
        {
            uvs[uvIndex] = new Vector2(uvOffset/2, i);
            normals[normIndex] = Vector2.one;

            uvIndex++;
            if (uvIndex >= uvs.Length)
            {
                uvIndex = 0;
            }

            normIndex++;

            if (normIndex >= normals.Length)
            {
                normIndex = 0;
            }
        }

       
        #endregion
    }

    protected override void LinkFragment()
    {
        // After CreateFragment, vertIndex points past the newest pair, so first is the A vertex of
        // the pair before it. For example, vertIndex = 2 gives first = 58 and second = 60, which
        // wraps to 0.
        int first  = vertIndex < sides * 2 ? vertices.Length + vertIndex - (sides * 2) : vertIndex - (sides * 2);
        int second = first + sides; // means second is a quad up
        second = second < vertices.Length ? second : second - vertices.Length;

        AddTriangle(second + 1, second,   first  );
        AddTriangle(first,      first + 1, second + 1);

        FixLastFace(second);

        
    }

    protected void FixLastFace(int second)
    {
        // The six indices at triIndex are zeroed, wrapping to 0 when fewer than six remain (for
        // example 170 becomes 0). All-zero triangles are degenerate and draw nothing.
        int i = triIndex;
        if (i > triangles.Length - 6)
        {
            i = 0;
        }

        triangles [i]      = 0;
        triangles [i + 1]  = 0;
        triangles [i + 2]  = 0;
        triangles [i + 3]  = 0;
        triangles [i + 4]  = 0;
        triangles [i + 5]  = 0;
    }

    protected override void UpdateFragments()
    {
        //keep rest of fragments moving with parent
        if (parent != null)
        {
            if (isActive)
            {
                lastParentAPosition = currentParentAPosition;
                lastParentBPosition = currentParentBPosition;

                currentParentAPosition = parentA.position;
                currentParentBPosition = parentB.position;

                tempV3 = currentParentAPosition - lastParentAPosition;

                // The direction changes only when A has moved more than 0.05 units since the last
                // update, and it is scaled to length 5.
                if (tempV3.magnitude > 0.05f)
                {
                    predictiveParentDirection = tempV3.normalized * 5;
                }
            }
            
            else {
                // While inactive, both ends drift at 5 units per second of unscaled time along the
                // last recorded direction.
                currentParentAPosition += predictiveParentDirection * Time.unscaledDeltaTime;
                currentParentBPosition += predictiveParentDirection * Time.unscaledDeltaTime;
            }

            trail.GetComponent<Renderer>().material.SetVector("_ParentA", new Vector4(currentParentAPosition.x, currentParentAPosition.y, currentParentAPosition.z, 1));
            trail.GetComponent<Renderer>().material.SetVector("_ParentB", new Vector4(currentParentBPosition.x, currentParentBPosition.y, currentParentBPosition.z, 1));

            trail2.GetComponent<Renderer>().material.SetVector("_ParentA", new Vector4(currentParentAPosition.x, currentParentAPosition.y, currentParentAPosition.z, 1));
            trail2.GetComponent<Renderer>().material.SetVector("_ParentB", new Vector4(currentParentBPosition.x, currentParentBPosition.y, currentParentBPosition.z, 1));
        }
    }

    protected override void Unpin()
    {
        if (parent == null)
        {
            Debug.LogWarning("No parent assigned for trail!");
        }

        lastParentAPosition = currentParentAPosition;
        lastParentBPosition = currentParentBPosition;

        // The world position is reset to zero and the rotation to identity, so vertices built in
        // world space are not moved again by this object's own transform.
        transform.parent = Folders.Trails;
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}
