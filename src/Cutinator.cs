/*
 * Cuts the meshes under a GameObject along one plane and turns each resulting piece into a pooled
 * physics fragment. Every Slice overload ends in the position-and-normal version. That version
 * runs Init lazily and collects renderable meshes through GetMeshData, baking skinned meshes into
 * hidden temporary objects. It cuts each mesh that is large enough with the shared static
 * MeshCutter, then copies every piece's mesh, material and transform onto a Fragment taken from
 * FragmentPool. The static cutter, the initialized flag and requestedFragments are shared by all
 * callers. Reset only clears the flag, so the next Init builds a new cutter and allocates the pool
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using Exploder;
using Exploder.MeshCutter;
using UnityEngine;
using Math = Exploder.MeshCutter.Math;

public class Cutinator : MonoBehaviour
{
    public const string ExplodableObjectTag = "Exploder";
    /// <summary>
    /// Created in Init and shared by every Slice call; Slice calls Init first, so it is set before
    /// Cut runs.
    /// </summary>
    private static MeshCutter cutter;
    /// <summary>
    /// Incremented only when the slice target is itself a pooled fragment that Slice deactivates.
    /// </summary>
    public static int requestedFragments = 0;

    public static bool initialized = false;
    /// <summary>
    /// Resetting before Init forces each new instance of this component to build a fresh cutter and
    /// allocate the pool again.
    /// </summary>
    void Awake()
    {
        Reset();
        Init();
    }

    /// <summary>
    /// One renderable mesh found under the target. For a baked skinned mesh, gameObject and
    /// parentObject are the temporary bake object and skinnedBakeOriginal is the target.
    /// </summary>
    private struct MeshData
    {
        public Mesh sharedMesh;
        public Material sharedMaterial;
        public GameObject gameObject;
        public GameObject parentObject;
        public GameObject skinnedBakeOriginal;
        public Vector3 centroid;
    }

    /// <summary>
    /// A mesh plus a snapshot of its transform, used both for the meshes to cut and for the pieces
    /// the cutter returns.
    /// </summary>
    private struct CutMesh
    {
        public Mesh mesh;
        public Material material;
        public Transform transform;
        public Transform parent;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale;
        public GameObject original;
        public Rigidbody rigidbody;
        public Vector3 centroid;
        public float distance;
        public int vertices;
        public int level;
        public int fragments;
        public GameObject skinnedOriginal;
    }

    private static List<MeshData> GetMeshData(GameObject obj)
    {
        // Renderer i is paired with filter i by index, so both arrays are expected to list the
        // same objects in the same order.
        MeshRenderer[] meshes = obj.GetComponentsInChildren<MeshRenderer>();
        MeshFilter[] meshFilters = obj.GetComponentsInChildren<MeshFilter>();

        List<MeshData> meshData = new List<MeshData>(meshes.Length);

        for (int i = 0; i < meshes.Length; i++)
        {
            // Filters without a mesh are skipped, so the result can be shorter than the renderer
            // array.
            if (meshFilters[i].sharedMesh == null) continue;

            meshData.Add(new MeshData
            {
                sharedMesh = meshFilters[i].sharedMesh,
                sharedMaterial = meshes[i].sharedMaterial,
                gameObject = meshes[i].gameObject,
                centroid = meshes[i].bounds.center,
                parentObject = obj
            });
        }

        SkinnedMeshRenderer[] skinnedMeshes = obj.GetComponentsInChildren<SkinnedMeshRenderer>();

        for (int i = 0; i < skinnedMeshes.Length; i++)
        {
            // BakeMesh freezes the skinned mesh's current pose into a new static Mesh that the
            // cutter can process.
            Mesh bakedSkinnedMesh = new Mesh();
            skinnedMeshes[i].BakeMesh(bakedSkinnedMesh);

            // A hidden holder object gives the baked mesh a transform, placed at the target's
            // position and rotation; it is not destroyed in this method.
            GameObject bakedTempObject = new GameObject("BakeSkin");
            MeshFilter mf = bakedTempObject.AddComponent<MeshFilter>();
            mf.sharedMesh = bakedSkinnedMesh;

            MeshRenderer mr = bakedTempObject.AddComponent<MeshRenderer>();
            mr.sharedMaterial = skinnedMeshes[i].material;

            bakedTempObject.transform.position = obj.transform.position;
            bakedTempObject.transform.rotation = obj.transform.rotation;

            ExploderUtils.SetVisible(bakedTempObject, false);

            meshData.Add(new MeshData
            {
                sharedMesh = bakedSkinnedMesh,
                sharedMaterial = mr.sharedMaterial,
                gameObject = bakedTempObject,
                centroid = mr.bounds.center,
                parentObject = bakedTempObject,
                skinnedBakeOriginal = obj
            });
        }

        return meshData;
    }

    /// <summary>
    /// Uses a random vector from inside the unit sphere as the plane normal, with the plane passing
    /// through the target's position.
    /// </summary>
    public static List<GameObject> Slice(GameObject target, float minimumSize = 0.4f, bool killparent = true)
    {
        return Slice(target, Random.insideUnitSphere, minimumSize, killparent);
    }

    public static List<GameObject> Slice(GameObject target, Vector3 customSlicePlaneTangent, float minimumSize = 0.4f,
        bool killparent = true)
    {
        return Slice(target, target.transform.position, customSlicePlaneTangent, minimumSize, killparent);
    }

    /// <summary>
    /// Returns the activated fragment objects. The list is empty when no mesh passes the size check
    /// or the cutter returns a null list.
    /// </summary>
    public static List<GameObject> Slice(GameObject target, Vector3 slicePosition, Vector3 sliceNormal, float minimumSize = 0.4f, bool killparent = true, bool createMeshCollider = false)
    {
        Init();

        List<MeshData> meshData = GetMeshData(target);
        int data_count = meshData.Count;
        List<CutMesh> cutmeshes = new List<CutMesh>();
        List<CutMesh> cutmeshesNew = new List<CutMesh>();

        List<GameObject> newFragmentObjects = new List<GameObject>();

        for (int j = 0; j < data_count; j++)
        {
            MeshData data = meshData[j];
            Vector3 centroid = data.centroid;
            // Every CutMesh starts with distance 0 and level 0, and the pieces inherit those
            // values unchanged.
            float dist = 0f;

            cutmeshes.Add(new CutMesh
            {
                mesh = meshData[j].sharedMesh,
                material = meshData[j].sharedMaterial,
                centroid = meshData[j].gameObject.transform.InverseTransformPoint(centroid),
                vertices = meshData[j].sharedMesh.vertexCount,
                transform = meshData[j].gameObject.transform,
                parent = meshData[j].gameObject.transform.parent,
                position = meshData[j].gameObject.transform.position,
                rotation = meshData[j].gameObject.transform.rotation,
                localScale = meshData[j].gameObject.transform.localScale,
                rigidbody = meshData[j].gameObject.GetComponent<Rigidbody>(),
                distance = dist,
                level = 0,
                original = meshData[j].parentObject,
                skinnedOriginal = meshData[j].skinnedBakeOriginal
            });
        }

        Math.Plane newPlane = new Math.Plane(sliceNormal, slicePosition);

        //////////////////////////////////////////////////////
        // Slice mesh for each CutMesh object in cutmeshes

        List<CutterMesh> newMeshes = new List<CutterMesh>();

        // The same newMeshes list is passed by ref to each Cut call; each piece in it is copied
        // into cutmeshesNew right after the call.
        foreach (CutMesh meshToCut in cutmeshes)
        {
            // Size is the mesh's local bounds scaled only by its own localScale. Example: bounds
            // 2×1×0.5 at scale 1 gives a smallest side of 0.5, which is cut with minimumSize 0.4;
            // at scale 0.5 it is 0.25 and the mesh is skipped.
            Vector3 meshSize = new Vector3(meshToCut.mesh.bounds.size.x * meshToCut.transform.localScale.x, meshToCut.mesh.bounds.size.y * meshToCut.transform.localScale.y, meshToCut.mesh.bounds.size.z * meshToCut.transform.localScale.z);
            if (Mathf.Min(meshSize.x, meshSize.y, meshSize.z) < minimumSize)
            {
                continue;
            }

            // Every mesh is cut with the target's transform, not with the transform of the object
            // that owns the mesh.
            cutter.Cut(meshToCut.mesh, target.transform, newPlane, true, ref newMeshes, new Color(1, 0, 0), new Vector4(0, 0, 1.0f, 1.0f));

            // A null result ends the whole slice with an empty list, and pieces from earlier
            // meshes are dropped.
            if (newMeshes != null)
            {
                foreach (CutterMesh newMesh in newMeshes)
                {
                    // Pieces take the source's material and re-read its live transform; rigidbody
                    // is not copied, so the field stays null for every piece.
                    cutmeshesNew.Add(new CutMesh
                    {
                        mesh = newMesh.mesh,
                        centroid = newMesh.centroid,
                        material = meshToCut.material,
                        vertices = meshToCut.vertices,
                        transform = meshToCut.transform,
                        distance = meshToCut.distance,
                        level = meshToCut.level,
                        fragments = meshToCut.fragments,
                        original = meshToCut.original,
                        skinnedOriginal = meshToCut.skinnedOriginal,
                        parent = meshToCut.transform.parent,
                        position = meshToCut.transform.position,
                        rotation = meshToCut.transform.rotation,
                        localScale = meshToCut.transform.localScale
                    });
                }
            }
            else
            {
                return newFragmentObjects;
            }
        }

        // No mesh passed the size check or produced pieces, so the target is left untouched.
        if (cutmeshesNew.Count == 0)
        {
            return newFragmentObjects;
        }

        ///////////////////////////////////////////////////////
        // Fragment mesh & instantiate mesh

        if (FragmentPool.Instance.Pool.Any(fragment => fragment.gameObject == target))
        {
            // When the target is already a pooled fragment, it is deactivated so its pieces
            // replace it.
            Fragment fragmentWithGameObject = FragmentPool.Instance.Pool.First(fragment => fragment.gameObject == target);
            fragmentWithGameObject.Deactivate(); //search and deactivate object
            requestedFragments++;
        }

        // One fragment is requested per piece, and fragments[j] is indexed in step with
        // cutmeshesNew.
        List<Fragment> fragments = FragmentPool.Instance.GetAvailableFragments(cutmeshesNew.Count);

        for (int j = 0; j < cutmeshesNew.Count; j++)
        {
            Fragment fragment = fragments[j];

            CutMesh c_mesh = cutmeshesNew[j];

            // Unity's bool conversion is false for a destroyed original; the fragment taken for
            // that piece is left unconfigured.
            if (!c_mesh.original) continue;

            fragment.meshFilter.sharedMesh = c_mesh.mesh;
            fragment.meshRenderer.sharedMaterial = c_mesh.material;
            // Bounds are recalculated before they are read for the box collider below.
            c_mesh.mesh.RecalculateBounds();
            Transform currentParent = fragment.transform.parent;
            // Parenting to the original's parent first makes localScale mean the same as on the
            // original. Detaching and then reattaching to the fragment's own parent keeps the
            // world pose that results.
            fragment.transform.parent = c_mesh.parent;
            fragment.transform.position = c_mesh.position;
            fragment.transform.rotation = c_mesh.rotation;
            fragment.transform.localScale = c_mesh.localScale;
            fragment.transform.parent = null;
            fragment.transform.parent = currentParent;

            fragment.visible = true;
            fragment.tag = ExplodableObjectTag;
            fragment.boxCollider.center = c_mesh.mesh.bounds.center;
            // The box collider is half the mesh bounds on each axis. Example: bounds 2×1×1 give a
            // 1×0.5×0.5 box centred on the bounds centre.
            float SPallyconst = 0.5f;
            fragment.boxCollider.size = new Vector3(
                c_mesh.mesh.bounds.size.x * SPallyconst, c_mesh.mesh.bounds.size.y * SPallyconst,
                c_mesh.mesh.bounds.size.z * SPallyconst);

            fragment.gameObject.layer = LayerMask.NameToLayer("Debris");

            Rigidbody fragmentRigidbody = fragment.rigidBody;

            // Because pieces are built without a rigidbody, this is null for them and the else
            // branch sets zero velocity and mass 1.
            if (c_mesh.rigidbody)
            {
                fragmentRigidbody.velocity = c_mesh.rigidbody.velocity;
                fragmentRigidbody.angularVelocity = c_mesh.rigidbody.angularVelocity;
                fragmentRigidbody.mass = c_mesh.rigidbody.mass / 2f;
            }
            else
            {
                fragmentRigidbody.velocity = Vector3.zero;
                fragmentRigidbody.angularVelocity = Vector3.zero;
                fragmentRigidbody.mass = 1f;
            }
                fragment.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Discrete;

            // The fragment is activated only after its mesh, transform, collider and body are set.
            fragment.Activate();
            newFragmentObjects.Add(fragment.gameObject);
        }

        return newFragmentObjects;
    }

    public static void Reset()
    {
        // Only the flag is cleared; the existing cutter and pool stay as they are until Init runs
        // again.
        initialized = false;
    }
    public static void Init()
    {
        // Does nothing after the first call until Reset clears the flag. The pool is allocated
        // with 30 fragments and no deactivate or fade-out option.
        if (!initialized)
        {
            cutter = new MeshCutter();
            cutter.Init(1024, 1024);
            FragmentPool.Instance.Allocate(30, false);
            FragmentPool.Instance.SetDeactivateOptions(DeactivateOptions.None, FadeoutOptions.None, 5f);
            initialized = true;
        }
    }
}
