/*
 * Projects decals onto environment meshes through one shared decal renderer built from a prefab.
 * Start creates that renderer, its mesh and cutter, and a table from material names to UV
 * rectangle indices. The static spawn methods then use this shared state, so Start must have run
 * first. Each spawn adds one projector for every nearby collider with a mesh.
 */
using UnityEngine;
using Edelweiss.DecalSystem;
using System.Collections.Generic;

[AddComponentMenu("SUPERHOT/Other/Static Decal Manager")]
public class StaticDecals : MonoBehaviour {

    /// <summary>
    /// Holds projectors in the order they were added, so index 0 is always the oldest one.
    /// </summary>
    static List<DecalProjector> decalProjectors = new List<DecalProjector>();

    private const float decalProjectorLimit = 1000.0f;
    private const float decalProjectorOffset = 0.2f;
    private static readonly Vector3 decalScale = new Vector3(0.2f, 2.0f, 0.2f);
    private const float cullingAngle = 90;
    private const float meshOffset = 0.001f;

    public GameObject decalsPrefab;

    static DS_Decals decals;

    static DecalsMesh decalsMesh;
    static DecalsMeshCutter decalsMeshCutter;


    private static Dictionary<string, List<int>> materialTable = new Dictionary<string, List<int>>();

    static int decalIndex = 0;

    void Start() {

        GameObject decalsInstance = (GameObject)GameObject.Instantiate(decalsPrefab);
        if (decalsInstance != null) {
            decals = decalsInstance.GetComponentInChildren<DS_Decals>();    //decals may be a child of the prefab
        }
        if (decals == null) {
            Debug.LogError("The 'decalsPrefab' does not contain a 'DS_Decals' instance!");
        } else {
            decalsMesh = new DecalsMesh(decals);

            decalsMeshCutter = new DecalsMeshCutter();

        }

        PrepareMaterialTable();
    }

    static void PrepareMaterialTable() {

        for (int i = 0; i < decals.uvRectangles.Length; i++) {

            // Drops the last character of each rectangle name, so names such as Wood1 and Wood2
            // both map to Wood, and a spawn picks between their indices.
            string materialName = decals.uvRectangles[i].name.Substring(0, decals.uvRectangles[i].name.Length - 1);

            if (materialTable.ContainsKey(materialName) == false) {
                List<int> tempList = new List<int>() { i };
                materialTable.Add(materialName, tempList);
            }
            else {
                materialTable[materialName].Add(i);
            }

        }

    }

    public static void SpawnRemoteDecal(string materialName, Vector3 point, Vector3 normal, Vector3 wallNormal) {

        SpawnRemoteDecal(materialName, point, normal, wallNormal, decalScale);

    }

    public static void SpawnRemoteDecal(string materialName, Vector3 point, Vector3 normal, Vector3 wallNormal, Vector3 scale, float radius = 0.5f) {

        // At the limit, the oldest projector is removed from both the list and the decals mesh, so
        // the two stay in step.
        if (decalProjectors.Count >= decalProjectorLimit) {
            DecalProjector p = decalProjectors[0];
            decalProjectors.RemoveAt(0);
            decalsMesh.RemoveProjector(p);
        }

        // Sets one bit for each of the two environment layers, so the sphere check finds colliders
        // on either layer.
        int layerMask = 1 << LayerMask.NameToLayer("Environment") | 1 << LayerMask.NameToLayer("ShootThroughEnvironment");

        Collider[] colliderArray = Physics.OverlapSphere(point, radius, layerMask);

        for (int i = 0; i < colliderArray.Length; i++) {

            // Moves the projector back 0.2 units from the point along wallNormal minus normal, and
            // the rotation aims it along that same direction.
            Vector3 position = point - ((wallNormal - normal) * decalProjectorOffset);
            Quaternion rotation = ProjectorRotationUtility.ProjectorRotation((wallNormal - normal), Vector3.up);

            MeshCollider collider = colliderArray[i].GetComponent<MeshCollider>();
            MeshFilter meshFilter = colliderArray[i].GetComponent<MeshFilter>();
            if (collider != null || meshFilter != null) {

                // The collider's mesh is used first; the mesh filter's mesh is used only when
                // there is no MeshCollider.
                Mesh mesh = collider != null ? collider.sharedMesh : meshFilter.sharedMesh;
                if (mesh != null) {

                    // Picks a random UV rectangle from those listed for the material; an unknown
                    // material falls back to index 0.
                    decalIndex = materialTable.ContainsKey(materialName) ? materialTable[materialName][Random.Range(0, materialTable[materialName].Count)] : 0;

                    DecalProjector projector = new DecalProjector(position, rotation, scale, cullingAngle, meshOffset, decalIndex, decalIndex);
                    decalProjectors.Add(projector);
                    decalsMesh.AddProjector(projector);

                    Matrix4x4 worldToLocal = colliderArray[i].transform.worldToLocalMatrix;
                    Matrix4x4 localToWorld = colliderArray[i].transform.localToWorldMatrix;

                    // Adds the collider's mesh with its transforms, then cuts, offsets and hands
                    // the result to the shared decal renderer, in that order, for the projector
                    // just added.
                    decalsMesh.Add(mesh, worldToLocal, localToWorld);

                    decalsMeshCutter.CutDecalsPlanes(decalsMesh);

                    decalsMesh.OffsetActiveProjectorVertices();

                    decals.UpdateDecalsMeshes(decalsMesh);

                }

            }

        }

    }

    public static bool SpawnDetalInFront(string materialName, float range = 3.0f, float scale = 1.0f, float radius = 0.5f) {

        // Casts a ray through the centre of the main camera's view; unlike the remote spawn, only
        // the Environment layer is hit here.
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, range, 1 << LayerMask.NameToLayer("Environment"))) {

            if (decalProjectors.Count >= decalProjectorLimit) {
                DecalProjector p = decalProjectors[0];
                decalProjectors.RemoveAt(0);
                decalsMesh.RemoveProjector(p);
            }

            Collider[] colliderArray = Physics.OverlapSphere(hit.point, radius, 1 << LayerMask.NameToLayer("Environment"));

            for (int i = 0; i < colliderArray.Length; i++) {
             
                // Backs the projector 0.2 units off the hit along the ray and aims it along the
                // camera's forward direction.
                Vector3 position = hit.point - (decalProjectorOffset * ray.direction.normalized);
                Quaternion rotation = ProjectorRotationUtility.ProjectorRotation(Camera.main.transform.forward, Vector3.up);

                MeshCollider collider = colliderArray[i].GetComponent<MeshCollider>();
                MeshFilter meshFilter = colliderArray[i].GetComponent<MeshFilter>();
                if (collider != null || meshFilter != null) {

                    Mesh mesh = collider != null ? collider.sharedMesh : meshFilter.sharedMesh;

                    if (mesh != null) {

                        decalIndex = materialTable.ContainsKey(materialName) ? materialTable[materialName][Random.Range(0, materialTable[materialName].Count)] : 0;
                        
                        // Scale multiplies the default size, so a scale of 2 gives 0.4, 4 and 0.4
                        // on the three axes.
                        DecalProjector projector = new DecalProjector(position, rotation, decalScale * scale, cullingAngle, meshOffset, decalIndex, decalIndex);
                        decalProjectors.Add(projector);
                        decalsMesh.AddProjector(projector);

                        
                        Matrix4x4 worldToLocal = colliderArray[i].transform.worldToLocalMatrix;
                        Matrix4x4 localToWorld = colliderArray[i].transform.localToWorldMatrix;

                        decalsMesh.Add(mesh, worldToLocal, localToWorld);

                        decalsMeshCutter.CutDecalsPlanes(decalsMesh);

                        decalsMesh.OffsetActiveProjectorVertices();

                        decals.UpdateDecalsMeshes(decalsMesh);

                    }

                }

            }

            // Returns true whenever the ray hit, even if no collider in the sphere had a mesh and
            // no decal was added.
            return true;
        }

        // Returns false when nothing on the Environment layer lies within range along the ray.
        return false;


    }
}
