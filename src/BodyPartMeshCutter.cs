/*
 * Turns one skinned body part into pieces that can leave the body. Init bakes a hidden set of
 * physics fragments from vertex-colour submeshes. RemoveBodyPart later detaches the part by
 * cutting its joints, letting it fall loose, or swapping the skinned mesh for those fragments and
 * blowing them apart. The parent BodyMeshCutter supplies materials, particle prefabs, explosion
 * force and HDR animation curves, and its chain reaction is locked around each removal.
 * RemoveBodyPart reads Parent, ShatterParent and ShatterObjects, which Init fills, so Init comes
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BodyPartMeshCutter : MonoBehaviour {
    /// <summary>
    /// Names the shatter container and decides, in Cut mode, whether the part counts as removed: a
    /// cut Head does not.
    /// </summary>
    public BodyMeshCutter.BodyPart PartId = BodyMeshCutter.BodyPart.None;

    [HideInInspector] public SkinnedMeshRenderer SkinnedMeshRenderer;

    [HideInInspector] public RendererWrapper RendererWrapper;

    [HideInInspector] public BodyMeshCutter Parent;

    [HideInInspector] public GameObject ShatterParent;

    [HideInInspector] public GameObject[] ShatterObjects;

    [HideInInspector] public BodyMeshCutter.SubMeshData[] ShatterMeshes;

    [HideInInspector] public CustomEnemyHead CustomEnemyHead;

    private float timeOffset;

    private float elapsedTime;

    private GameObject BodyPartClone;

    private SkinnedMeshRenderer SkinnedMeshRendererClone;

    /// <summary>
    /// Set once the part leaves the body; while it is true RemoveBodyPart only releases guns and
    /// returns. ShatterOnHit clears it first so the Shatter branch can still run.
    /// </summary>
    private bool isRemoved;

    public List<BodyMeshCutter.BodyPart> ConnectedBodyParts = new List<BodyMeshCutter.BodyPart>();

    /// <summary>
    /// Joints destroyed when the part breaks free, each with an optional spawn point and direction
    /// for a particle burst; null entries are skipped.
    /// </summary>
    public List<BodyPartMeshCutter.JointBreakData> JointsToBreak = new List<BodyPartMeshCutter.JointBreakData>();

    /// <summary>
    /// Destroyed only in Cut mode, separately from JointsToBreak.
    /// </summary>
    public List<CharacterJoint> JointsToCut = new List<CharacterJoint>();

    public List<Collider> CollidersToDeactivate = new List<Collider>();

    /// <summary>
    /// Bodies of the part's physics bones. RemoveBodyPart checks their first child for a GunPickup,
    /// a shatter clears AttachGlassBreaker on their BriraroAiBodyPart, and
    /// ShatterOnNormalSurfaceHit gives each a ShatterPartOnCollision.
    /// </summary>
    public List<Rigidbody> RigidBodies = new List<Rigidbody>();

    /// <summary>
    /// When true, armoured fragments get the plain explosion force instead of the 1.2 multiplier.
    /// </summary>
    public bool toggleIsArmored = false;
    
    /// <summary>
    /// Armed by a shatter; Update adds frame time to jointsBreakTime until it reaches
    /// JointsBreakTime, then destroys the joints once and disarms.
    /// </summary>
    private bool breakJoints;

    private float jointsBreakTime;

    /// <summary>
    /// Total mass, split evenly across fragments: with 5 and 4 submeshes each fragment weighs 1.25.
    /// </summary>
    public float Mass = 5f;

    public float JointsBreakTime = 0.25f;
    /// <summary>
    /// Set by Init. It picks ArmorMaterial for fragments baked at shatter time, raises the
    /// explosion force, and makes SetHDRAnimPhase add a self-destroying AnimHDRPhase.
    /// </summary>
    public bool IsArmored { get; private set; }

    /// <summary>
    /// Switches AddForceToSlices to a stronger, upward-tilted burst with random spin.
    /// </summary>
    public bool headExplosionMode;

    /// <summary>
    /// A nailed part is skipped by the fallback branch of RemoveBodyPart (None, BreakArmor, or a
    /// Cut or Shatter whose conditions fail), so it stays attached.
    /// </summary>
    private bool isNailed = false;

    public void Nail() {
        this.isNailed = true;
    }

    public List<BodyPartMeshCutter.CutOffParticlesData> CutOffParticles = new List<BodyPartMeshCutter.CutOffParticlesData>();

    /// <summary>
    /// Set by a Cut; a second Cut falls through to the later branches instead of cutting again.
    /// </summary>
    private bool cutOff;

    public bool IsCutOff() {
        return this.cutOff;
    }

    /// <summary>
    /// destroyJoints and spawnParticles act independently. A shatter spawns particles at once but
    /// leaves destruction to Update, while the timed and armour paths destroy without particles.
    /// Particles need Parent.Particles plus both SpawnPoint and Direction, and FromToRotation turns
    /// the prefab's up axis onto the line from SpawnPoint toward Direction.
    /// </summary>
    private void BreakJoints(bool destroyJoints, bool spawnParticles) {
        for (int index = 0; index < this.JointsToBreak.Count; ++index) {
            BodyPartMeshCutter.JointBreakData jointBreakData = this.JointsToBreak[index];
            if (jointBreakData != null) {
                if (destroyJoints)
                    UnityEngine.Object.Destroy((UnityEngine.Object) jointBreakData.Joint);
                if (spawnParticles && this.Parent.Particles != null && (jointBreakData.SpawnPoint != null && jointBreakData.Direction != null)) {
                    GameObject particleClone = StaticParticles.InstantiateParticles(this.Parent.Particles, jointBreakData.SpawnPoint.transform.position, Quaternion.FromToRotation(Vector3.up, (jointBreakData.Direction.position - jointBreakData.SpawnPoint.transform.position).normalized), null);

                    ((CopyTransform) particleClone.AddComponent<CopyTransform>()).Parent = jointBreakData.SpawnPoint;
                }
            }
        }
    }

    private void Update() {
        if (this.breakJoints) {
            this.jointsBreakTime += Time.deltaTime;
            // The test is >=, so a JointsBreakTime of 0 breaks the joints on the first frame after
            // arming.
            if ((double) this.jointsBreakTime >= (double) this.JointsBreakTime) {
                this.BreakJoints(true, false);
                this.breakJoints = false;
            }
                
        }
    }

    /// <summary>
    /// Prepares a shatter ahead of time: submeshes split by vertex colour, one inactive fragment
    /// per submesh under a new child of parent.ShatterParent, and the base material on the skinned
    /// mesh. Single-bone parts also get their fragment meshes baked and placed now, with forces
    /// held back, and are marked ReadyToShatter. Multi-bone parts are baked at shatter time from
    /// the pose they hold then.
    /// </summary>
    public void Init(BodyMeshCutter parent, bool armor = false) {
        this.Parent = parent;
        this.IsArmored = armor;
        this.SkinnedMeshRenderer = this.gameObject.GetComponent<SkinnedMeshRenderer>();
        this.RendererWrapper = this.gameObject.GetComponent<RendererWrapper>();

        this.ShatterMeshes = BodyMeshCutter.CollectSubmeshesByVertexColor(this.SkinnedMeshRenderer, false);
        this.ShatterParent = this.PrepareSubMeshObjects(ShatterMeshes, this.PartId.ToString() + "Shatter", parent.BaseMaterial, parent.ShatterParent, out ShatterObjects);
        this.SkinnedMeshRenderer.material = parent.BaseMaterial;

        if (this.SkinnedMeshRenderer.bones.Length == 1) {
            // The container is aligned with the only bone, so fragments placed now can later move
            // as a group when the container is moved onto the bone again.
            this.ShatterParent.transform.position = this.SkinnedMeshRenderer.bones[0].position;
            this.ShatterParent.transform.rotation = this.SkinnedMeshRenderer.bones[0].rotation;
            this.SetupSeparatedBodyParts(ShatterMeshes, ShatterObjects, false, parent.BaseMaterial, true);
            this.SerializeSubmeshes();
            this.ReadyToShatter = true;
        }
    }

    private void SerializeSubmeshes() {
    }

    /// <summary>
    /// Creates a named container under parentGameObject holding one fragment per submesh, named
    /// after this object plus '#' and the index. Each fragment gets Mass divided by the submesh
    /// count. The container is deactivated so nothing shows or simulates before a shatter. An empty
    /// array yields an empty container.
    /// </summary>
    private GameObject PrepareSubMeshObjects(BodyMeshCutter.SubMeshData[] subMeshes, string parentObjectName, Material material, GameObject parentGameObject, out GameObject[] gameObjects) {

        GameObject shatterParent = new GameObject(parentObjectName);
        
        shatterParent.transform.parent = parentGameObject.transform;

        gameObjects = new GameObject[subMeshes.Count()];
        for (int index = 0; index < subMeshes.Count(); ++index) {

            gameObjects[index] = this.PrepareFragmentGameObject(this.Mass / (float)subMeshes.Count(), this.gameObject.name + "#" + index, material);

            gameObjects[index].transform.parent = shatterParent.transform;
        }

        shatterParent.SetActive(false);

        return shatterParent;
    }

    public bool IsRemoved() {
        return this.isRemoved;
    }

    private bool shatterOnHit;

    /// <summary>
    /// Acts only after a ShatterOnNormalSurfaceHit removal. It clears shatterOnHit and isRemoved so
    /// the guard in RemoveBodyPart lets the Shatter branch run once.
    /// </summary>
    public void ShatterOnHit() {
        if (this.shatterOnHit) {
            this.shatterOnHit = this.isRemoved = false;
            this.RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, true);
        }
    }

    /// <summary>
    /// Each entry with a spawn point, its transform and a direction gets a burst aimed from the
    /// point toward Direction; entries missing any of these are skipped.
    /// </summary>
    public void SpawnCutOffParticles() {
        for (int index = 0; index < this.CutOffParticles.Count; ++index) {
            BodyPartMeshCutter.CutOffParticlesData cutOffParticlesData = this.CutOffParticles[index];
            if (cutOffParticlesData.SpawnPoint != null && cutOffParticlesData.SpawnPoint.transform != null && (cutOffParticlesData.Direction != null)) {
                GameObject particleClone = StaticParticles.InstantiateParticles(this.Parent.Particles, cutOffParticlesData.SpawnPoint.transform.position, Quaternion.FromToRotation(Vector3.up, (cutOffParticlesData.Direction.position -  cutOffParticlesData.SpawnPoint.transform.position).normalized), null);

                ((CopyTransform) particleClone.AddComponent<CopyTransform>()).Parent = cutOffParticlesData.SpawnPoint;
            }
        }
    }

    /// <summary>
    /// Detaches the part and returns the objects that now move on their own. That is this object
    /// for Cut, ShatterOnNormalSurfaceHit and the fallback, the fragments for a shatter, or an
    /// empty list when already removed or nailed. The order of the branches matters: Cut runs once,
    /// Shatter needs submeshes and no triggered chain reaction, and anything else reaches the
    /// surface-hit or loose-fall branch. The parent's chain reaction stays locked until just before
    /// return.
    /// </summary>
    public List<GameObject> RemoveBodyPart(BodyPartMeshCutter.CutMode cutMode = BodyPartMeshCutter.CutMode.None, bool deadPhase = true, bool spawnParticles = true, float timeOffset = 0) {
        this.Parent.LockHDRChainRection(true);
        
        List<GameObject> gameObjects = new List<GameObject>();

        // Guns held in a body's first child are released on every call, even when the part is
        // already removed.
        for (int i = 0; i < RigidBodies.Count; i++)
        {
            Rigidbody RigidBody = RigidBodies[i];
            if (RigidBody.gameObject.transform.childCount > 0)
            {
                GunPickup component = RigidBody.gameObject.transform.GetChild(0).GetComponent<GunPickup>();
                
                if (component != null)
                    component.DetachFromEnemy();
            }
        }
        
        if (!this.IsRemoved()) {
            this.Parent.EnableBodyMeshCutting();
            if (cutMode == BodyPartMeshCutter.CutMode.Cut && !this.cutOff) {
                gameObjects.Add(this.gameObject);
                for (int index = 0; index < this.JointsToCut.Count; ++index) {
                    CharacterJoint jointToCut = this.JointsToCut[index];
                    Destroy(jointToCut);
                }
                this.SetHDRAnimPhase(this.gameObject);
                // A cut head is not marked removed, so later calls can still shatter it or drop it
                // through the fallback branch.
                this.isRemoved = this.PartId != BodyMeshCutter.BodyPart.Head;
                if (spawnParticles)
                    this.SpawnCutOffParticles();
                this.cutOff = true;
            } else if (this.ShatterMeshes != null && cutMode == BodyPartMeshCutter.CutMode.Shatter && !this.Parent.HDRChainReactionTriggered()) {
                AudioManager.Instance.PlaySound(AudioManager.AudioClipsGameObjects["Sounds/crystal_crush"], this.transform.position, 0f, 128);
                this.isRemoved = true;
                // Particles spawn now, but the joints are destroyed only later by Update, after
                // JointsBreakTime.
                this.breakJoints = true;
                this.BreakJoints(false, spawnParticles);
                // A custom head supplies its own fragments and skips the mesh swap below.
                if (CustomEnemyHead != null) {
                    gameObjects = CustomEnemyHead.Shatter();
                } else {
                    // Prebaked fragments only need their container moved, turned and scaled onto
                    // the bone before the push. Otherwise the meshes are baked now from the
                    // current pose, with the armour or base material.
                    if (ReadyToShatter) {
                        var target = SkinnedMeshRenderer.bones[0].transform; 
                        ShatterParent.transform.position = target.position;
                        ShatterParent.transform.rotation = target.rotation;
                        ShatterParent.transform.localScale = target.lossyScale;
                        ShatterParent.SetActive(true);
                        AddForceToSlices(ShatterObjects);
                    }
                    else {
                        ShatterParent.SetActive(true);
                        this.SetupSeparatedBodyParts(ShatterMeshes, ShatterObjects, deadPhase, IsArmored ? Parent.ArmorMaterial : Parent.BaseMaterial);
                    }

                    gameObjects = ShatterObjects.ToList();

                    // Hiding goes through RendererWrapper, so Init must have found one on this
                    // object.
                    this.HideOriginalMesh();

                    for (int i = 0; i < RigidBodies.Count; i++) {
                        Rigidbody RigidBody = RigidBodies[i];
                        BriraroAiBodyPart component = RigidBody.GetComponent<BriraroAiBodyPart>();
                        if ((bool) component)
                            component.AttachGlassBreaker = false;
                    }
                    // Every fragment joins the parent's chain reaction and starts its LanridorThis
                    // recording, which PrepareFragmentGameObject set to the custom start mode.
                    for (int index = 0; index < ShatterObjects.Length; ++index) {
                        var currentFragment = ShatterObjects[index];
                        this.Parent.AddHDRChainReaction(currentFragment, null, true);
                        var lanridorThis = currentFragment.gameObject.GetComponent<LanridorThis>();
                        if (lanridorThis != null) {
                            lanridorThis.StartRecording();
                        }
                    }
                }
            }
            else if (cutMode == BodyPartMeshCutter.CutMode.ShatterOnNormalSurfaceHit) {
                // The part comes off now and shatters on its first Environment hit (ShatterOnHit).
                gameObjects.Add(this.gameObject);
                // Joints are destroyed at once, with no particles.
                this.BreakJoints(true, false);
                this.isRemoved = this.shatterOnHit = true;
                for (int i = 0; i < RigidBodies.Count; i++)
                    RigidBodies[i].gameObject.AddComponent<ShatterPartOnCollision>().Part = this;
            }
            else if (!this.isNailed) {
                gameObjects.Add(this.gameObject);
                // With a JointsBreakProbability of 0.3, about three in ten loose falls also
                // destroy the joints. Otherwise the part stays jointed but still enters its HDR
                // phase and counts as removed.
                if ((double) UnityEngine.Random.value < (double) this.Parent.JointsBreakProbability)
                    this.BreakJoints(true, false);
                this.SetHDRAnimPhase(this.gameObject);
                this.isRemoved = true;
            }
        }
        this.Parent.LockHDRChainRection(false);
        
        return gameObjects;
    }

    private void HideOriginalMesh() {
        this.RendererWrapper.enabled = false;
    }

    public void Test() {
        this.SetupSeparatedBodyParts(ShatterMeshes, ShatterObjects, false, Parent.BaseMaterial, true);
    }

    /// <summary>
    /// Bakes the skinned mesh in its current pose once and cuts one mesh per submesh from the
    /// shared vertex arrays, so slices must hold at least as many objects as subMeshes. The out
    /// value named eulerAngles is used as a local position and turned into world space by
    /// TransformPoint; each slice takes this object's rotation and a box collider sized to the mesh
    /// bounds. With test set, no forces are applied and the slices stay at rest.
    /// </summary>
    private void SetupSeparatedBodyParts(BodyMeshCutter.SubMeshData[] subMeshes, GameObject[] slices, bool deadPhase, Material material, bool test = false) {

        Mesh mesh = new Mesh();
        this.SkinnedMeshRenderer.BakeMesh(mesh);
        Vector3[] vertices1 = mesh.vertices;
        Vector3[] normals = mesh.normals;
        Color32[] colors32 = mesh.colors32;
        Color[] colors = mesh.colors;
        Vector4[] tangents = mesh.tangents;

        int index1 = 0;
        for (int index2 = 0; index2 < subMeshes.Length; ++index2) {
            BodyMeshCutter.SubMeshData subMesh = subMeshes[index2];
            Vector3 eulerAngles;
            Mesh outMesh = BodyMeshCutter.GenerateMesh(subMesh, vertices1, normals, colors32, colors, tangents, out eulerAngles, true);
            GameObject slice = slices[index1++];
            slice.transform.position = this.gameObject.transform.TransformPoint(eulerAngles);
            slice.transform.rotation = this.gameObject.transform.rotation;
            outMesh.RecalculateBounds();
            slice.GetComponent<MeshFilter>().mesh = outMesh;
            slice.GetComponent<BoxCollider>().size = outMesh.bounds.size;
            MeshRenderer meshRenderer = slice.GetComponent<MeshRenderer>();
            meshRenderer.material = material;
        }
        if (!test)
            AddForceToSlices(slices);
    }

    /// <summary>
    /// Pushes each slice outward from the centroid of all slice positions, scaled by
    /// Parent.ExplosionForce, and multiplies by mass so every slice gets the same velocity change.
    /// Example: slices at x = 0 and x = 2 give a centre at x = 1, so they fly along -x and +x. Each
    /// slice also starts its HDR phase and is unparented so it stops following the container.
    /// </summary>
    private void AddForceToSlices(GameObject[] slices) {
        Vector3 vector3_2 = Vector3.zero;
        for (int index = 0; index < slices.Length; ++index) {
            GameObject slice = slices[index];
            SetHDRAnimPhase(slice);
            vector3_2 += slice.transform.position;
        }
        Vector3 vector3_3 = vector3_2 / (float) slices.Count();
        for (int index = 0; index < slices.Length; ++index) {
            GameObject slice = slices[index];
            Rigidbody component = slice.GetComponent<Rigidbody>();
            // A slice sitting exactly on the centroid normalizes to zero and gets no push in
            // normal mode.
            Vector3 vector3_1 = slice.transform.position - vector3_3;
            vector3_1.Normalize();
            // Head mode tilts each direction upward by adding half of up before renormalizing,
            // then scales it by 2 to 4 times the explosion force and adds a random spin.
            if (headExplosionMode) {
                vector3_1 += Vector3.up * 0.5f;
                vector3_1.Normalize();
                vector3_1 *= Parent.ExplosionForce * UnityEngine.Random.Range(2f, 4f);
                component.AddTorque(UnityEngine.Random.insideUnitSphere * 10f);
            } else {
                vector3_1 *= Parent.ExplosionForce * (IsArmored && !toggleIsArmored ? 1.2f : 1f);
            }
            component.WakeUp();
            component.AddForceAtPosition(vector3_1 * component.mass, slice.transform.position, ForceMode.Impulse);
            component.AddRelativeTorque(vector3_1 * 2f * component.mass, ForceMode.Impulse);
            slice.transform.parent = null;
        }
    }

    

    /// <summary>
    /// Builds a fragment with a renderer, a wrapper, a physics body and a box collider. Its mesh
    /// and collider size are filled later by SetupSeparatedBodyParts. The body uses continuous
    /// collision and interpolation and sits on the DeadEnemies layer. LanridorThis waits for a
    /// custom start and records the two HDR phase properties.
    /// </summary>
    private GameObject PrepareFragmentGameObject(float mass, string name, Material material) {
        GameObject fragment = new GameObject(name);
        fragment.AddComponent<MeshFilter>();

        MeshRenderer meshRenderer = fragment.AddComponent<MeshRenderer>();
        meshRenderer.material = material;

        RendererWrapper rr = fragment.AddComponent<RendererWrapper>();
        rr.Renderer = meshRenderer;
 
        Rigidbody rigidbody = fragment.AddComponent<Rigidbody>();
        rigidbody.mass = mass;
        rigidbody.drag = 1f;
        rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        
        rigidbody.solverIterationCount = 1;
        
        fragment.AddComponent<BoxCollider>();

        fragment.layer = LayerMask.NameToLayer("DeadEnemies");

        LanridorThis pt = fragment.AddComponent<LanridorThis>();
        pt.StartRecordingMode = LanridorThis.EStartRecordingMode.Custom;
        pt.MaterialPropertiesToRecord.Add("_HDRPhase");
        pt.MaterialPropertiesToRecord.Add("_HDRPhaseB");

        fragment.AddComponent<SimpleHDRAnim>();
        return fragment;
    }


    /// <summary>
    /// Builds a complete fragment in one step from a ready mesh at a given pose and starts its HDR
    /// phase. It adds no RendererWrapper, so SetHDRAnimPhase falls back to the plain Renderer.
    /// </summary>
    private GameObject SetupFragmentGameObject(Mesh mesh, Vector3 position, Quaternion rotation, float mass, string name, bool deadPhase, Material material) {
        GameObject fragment = new GameObject(name);
        fragment.transform.position = position;
        fragment.transform.rotation = rotation;
        MeshFilter meshFilter = fragment.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = fragment.AddComponent<MeshRenderer>();
        meshRenderer.material = material;
        mesh.RecalculateBounds();
        meshFilter.mesh = mesh;
        Rigidbody rigidbody = fragment.AddComponent<Rigidbody>();
        rigidbody.mass = mass;
        rigidbody.drag = 1f;
        rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        
       
        rigidbody.WakeUp();
        BoxCollider componentInChildren = fragment.AddComponent<BoxCollider>();
        componentInChildren.size = mesh.bounds.size;
        fragment.layer = LayerMask.NameToLayer("DeadEnemies");
        this.SetHDRAnimPhase(fragment);
        return fragment;
    }

    public void SetHDRAnimPhase() {
        SetHDRAnimPhase(this.gameObject);
    }

    /// <summary>
    /// Adds SimpleHDRAnim if it is missing and starts it with the parent's fade curves and a random
    /// delay between HDRAnimDelayMin and HDRAnimDelayMax. It prefers RendererWrapper when present
    /// and uses the object's Renderer otherwise.
    /// </summary>
    private void SetHDRAnimPhase(GameObject gameObject) {
        SimpleHDRAnim simpleHDRAnim = gameObject.GetComponent<SimpleHDRAnim>();
        if (simpleHDRAnim == null)
            simpleHDRAnim = gameObject.AddComponent<SimpleHDRAnim>();
        RendererWrapper rendererWrapper = gameObject.GetComponent<RendererWrapper>();
        if(rendererWrapper != null) {
            simpleHDRAnim.Init(rendererWrapper, Parent.HDRFadeInCurve, Parent.HDRFadeOutCurve, UnityEngine.Random.Range(Parent.HDRAnimDelayMin, Parent.HDRAnimDelayMax));
        } else {
            simpleHDRAnim.Init(gameObject.GetComponent<Renderer>(), Parent.HDRFadeInCurve, Parent.HDRFadeOutCurve, UnityEngine.Random.Range(Parent.HDRAnimDelayMin, Parent.HDRAnimDelayMax));
        }

        if (IsArmored) {
            var anim = AnimHDRPhase.AddAnimHDRPhaseComponent(gameObject, 0f, 2f, 0.75f, null);
            anim.DestroyOnAnimEnd = true;
        }
    }

    /// <summary>
    /// Runs the same joint destruction as the timed path, then disables the listed colliders,
    /// skipping null ones.
    /// </summary>
    public void OnAnimHDRPhaseStop(AnimHDRPhase anim) {
        this.BreakJoints(true, false);
        for (int index = 0; index < this.CollidersToDeactivate.Count; ++index) {
            Collider collider = this.CollidersToDeactivate[index];
            if (collider != null)
                collider.enabled = false;
        }
    }

    /// <summary>
    /// Removes BriraroAiBodyPart from each rigidbody's object when this component goes away;
    /// destroyed bodies fail Unity's null check and are skipped.
    /// </summary>
    public void OnDestroy() {
        for (int i = 0; i < RigidBodies.Count; i++) {
            Rigidbody RigidBody = RigidBodies[i];
            if (RigidBody != null && RigidBody.gameObject != null && RigidBody.gameObject.GetComponent<BriraroAiBodyPart>() != null) {
                Destroy(RigidBody.gameObject.GetComponent<BriraroAiBodyPart>());
            }
        }
    }

    /// <summary>
    /// BreakArmor and None have no branch of their own and take the loose-fall fallback in
    /// RemoveBodyPart.
    /// </summary>
    public enum CutMode {
        BreakArmor,
        Shatter,
        Cut,
        None,
        ShatterOnNormalSurfaceHit,
    }

    [Serializable]
    public class JointBreakData {
        public GameObject SpawnPoint;
        public Transform Direction;
        public CharacterJoint Joint;
    }

    [Serializable]
    public class CutOffParticlesData {
        public GameObject SpawnPoint;
        public Transform Direction;
    }

    /// <summary>
    /// Set only by Init, for single-bone parts whose fragments are already baked, so RemoveBodyPart
    /// skips baking.
    /// </summary>
    public bool ReadyToShatter = false;
}
