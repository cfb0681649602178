/*
 * Records a scene object into the SHReplays system by pairing it with a mimic object chosen from
 * its mode. Enabling the component, per StartRecordingMode, calls StartRecording, which gathers
 * references (transform, mesh, renderer wrapper, camera, light or particle system) and acquires a
 * mimic only while the replay manager is recording; otherwise a flag defers the start until Start
 * or Update see recording running. FixedUpdate counts fixed steps and raises a record key, and
 * LateUpdate turns that key into at most one recorded frame per rendered frame. Disabling releases
 * the mimic object, and an extension method releases the recorders on a game object and its
 * children.
 */
using System.Collections.Generic;
using SHReplays;
using UnityEngine;

public partial class LanridorThis : MonoBehaviour
{
    public enum EStartRecordingMode
    {
        OnEnable,
        OnRendererEnable,
        Custom
    }

    public enum PiotringMode
    {
        Simple = 0,
        EnemyMaster,
        Cam,
        Particle,
        Light,
        Lightmapped,
        Weapon,
        SkinnedMesh,
        WeaponSkinnedMesh,
        EnemySlave
    }

    /// <summary>
    /// Selects which references Initialize gathers, which mimic type GetMimic requests and how
    /// often FixedUpdate raises a record key.
    /// </summary>
    public PiotringMode mode;
    public bool inited = false;
    public int id;

    public LanridorThisSlave[] slaves;
    public RendererWrapper[] slaveRenderers;

    public BriraroAiBodyPart[] slavesBodyParts;

    public GameObject particlePrefab;
    public float particleTimer = 0f;

    public bool saveWholeMesh = false;
}

public partial class LanridorThis : MonoBehaviour
{
    public bool Initialized;
    public Transform Transform;
    public SkinnedMeshRenderer SkinnedMeshRenderer;
    public RendererWrapper RendererWrapper;
    public Mesh Mesh;
    public Material Material;
    public Camera Camera;
    public Light Light;
    public ParticleSystem ParticleSystem;

    /// <summary>
    /// When false, FixedUpdate never raises the record key, so LateUpdate records nothing and
    /// Record runs only if called directly.
    /// </summary>
    public bool AutoRecording = true;

    public bool CameraRelative;
    public bool Lightmapped;
    public EStartRecordingMode StartRecordingMode = EStartRecordingMode.OnEnable;
    /// <summary>
    /// Set by StartRecording and cleared by DelayedRecordingStart, so a start requested before
    /// recording began runs once recording is on.
    /// </summary>
    private bool startRecording = false;

    public List<string> monitorMaterialValues = new List<string>();

    /// <summary>
    /// Body part recorders that an EnemyMaster initializes; CountBodyParts and GetBodyLanridor
    /// expose them by index.
    /// </summary>
    [Header("__ SHReplays __ ")]
    public List<LanridorThis> BodyPiotrs = new List<LanridorThis>();
    public string ParticleSystemID = string.Empty;

    /// <summary>
    /// Property names handed to the renderer wrapper by CollectRecordableProperties, which then
    /// empties the list.
    /// </summary>
    public List<string> MaterialPropertiesToRecord = new List<string>();

    public SHMimic Mimic;
    public SHMimicObject MimicObject;
    

    public float SimulationStartTime;

    public Vector3 MovementVector = Vector3.zero;

    public int CurrentMaterialIndex = -1;
    public int CurrentMaterialPropertyID = -1;

    /// <summary>
    /// Must be set to a valid bone index before GetCurrentBone is called, since the default of -1
    /// is out of range for the array.
    /// </summary>
    public int CurrentBoneIndex = -1;
    protected Transform[] BonesCache;

    /// <summary>
    /// Raised by FixedUpdate and consumed by LateUpdate, so several fixed steps within one frame
    /// still give a single recorded frame.
    /// </summary>
    private bool recordKey = false;
    /// <summary>
    /// Fixed steps left until the next record key; starting at 0, the first FixedUpdate already
    /// raises it.
    /// </summary>
    private int counter = 0;




    private void LateUpdate()
    {
        if (SHReplaysManager.Instance.IsRecording)
        {
            // While the manager is not recording the key stays set, so the first frame of a
            // recording is recorded at once.
            if (recordKey)
            {
                Record();
                recordKey = false;
            }
        }
    }

    public void Record()
    {
        // EnemySlave objects never record a frame of their own, and GetMimic gives them no mimic
        // either.
        if (MimicObject != null && mode != PiotringMode.EnemySlave)
        {
            MimicObject.RecordFrame(this);
        }
    }

    public void Start()
    {
        DelayedRecordingStart();
    }

    public void Update()
    {
        DelayedRecordingStart();
    }

    /// <summary>
    /// StartRecording sets the flag again when it runs, so the flag is cleared only after it
    /// returns, making the deferred start happen once.
    /// </summary>
    public void DelayedRecordingStart()
    {
        if (SHReplaysManager.Instance.IsRecording)
        {
            if (startRecording)
            {
                StartRecording();
                startRecording = false;
            }
        }
    }

    public void OnEnable()
    {
        // Custom mode starts nothing here; the caller must call StartRecording or
        // StartRecordingOnRendererEnable.
        switch (StartRecordingMode)
        {
            case EStartRecordingMode.OnEnable:
                {
                    StartRecording();
                }
                break;
            case EStartRecordingMode.OnRendererEnable:
                {
                    StartRecordingOnRendererEnable();
                }
                break;
        }
    }

    public void StartRecordingOnRendererEnable()
    {
        // Switching the mode here lets OnRendererEnable pass its check even when this is called
        // from Custom mode.
        StartRecordingMode = EStartRecordingMode.OnRendererEnable;
        var wrapper = GetComponent<RendererWrapper>();
        if (wrapper != null)
        {
            // The assignment replaces any callback already on the wrapper; without a
            // RendererWrapper nothing is hooked and recording never starts this way.
            wrapper.OnEnableRenderer = OnRendererEnable;
        }
    }

    public void OnRendererEnable()
    {
        if (StartRecordingMode == EStartRecordingMode.OnRendererEnable)
        {
            StartRecording();
        }
    }

    public void StartRecording()
    {
        // The flag is set before the recording check, so when the manager is not yet recording the
        // start waits for DelayedRecordingStart.
        startRecording = true;

        if (SHReplaysManager.Instance.IsRecording)
        {
            // Initialize must run before AcquireMimic, because AcquireMimic copies CameraRelative
            // into the mimic object as IsWeapon.
            Initialize();
            AcquireMimic();
        }
    }

    public void OnDisable()
    {
        // Only the mimic object is given back; Mimic is kept, so a later enable acquires from the
        // same mimic.
        ReleaseMimic();
    }

    public void Clear()
    {
        RendererWrapper = null;
        // Resetting Initialized lets the next Initialize gather references again; mode,
        // Lightmapped and AutoRecording keep their values.
        Initialized = false;
        Transform = null;
        SkinnedMeshRenderer = null;

        Mesh = null;
        Material = null;
        Camera = null;
        Light = null;
        ParticleSystem = null;

        CameraRelative = false;

        MaterialPropertiesToRecord.Clear();

        BodyPiotrs.Clear();

        Mimic = null;
        MimicObject = null;
    }

    public void Initialize()
    {
        // Reference gathering runs once until Clear resets Initialized, but
        // CollectRecordableProperties below runs on every call.
        if (!Initialized)
        {
            Transform = transform;
            switch (mode)
            {
                case PiotringMode.Simple:
                case PiotringMode.Lightmapped:
                case PiotringMode.Weapon:
                    {

                        MeshFilter meshFilter = GetComponent<MeshFilter>();
                        Renderer renderer = GetComponent<Renderer>();

                        // Without both a MeshFilter and a Renderer nothing is set here, yet
                        // Initialized still becomes true.
                        if (meshFilter != null && renderer != null)
                        {
                            RendererWrapper = GetComponent<RendererWrapper>();
                            // An existing wrapper is reused unless it reports itself destroyed, in
                            // which case a new one is added.
                            if (RendererWrapper == null || (RendererWrapper != null && RendererWrapper.IsDestroyed))
                            {
                                RendererWrapper = gameObject.AddComponent<RendererWrapper>();
                            }

                            // A wrapper that already has a renderer keeps it and is not
                            // initialized again.
                            if (RendererWrapper.Renderer == null)
                            {
                                RendererWrapper.Renderer = renderer;

                                if (Application.isPlaying)
                                {
                                    RendererWrapper.Init();
                                }
                            }

                            // The shared mesh and material are read, which in Unity does not
                            // create per-renderer copies as reading mesh or material would.
                            Mesh = meshFilter.sharedMesh;
                            Material = renderer.sharedMaterial;

                            if (mode == PiotringMode.Weapon)
                            {
                                CameraRelative = true;
                            }

                            if (mode == PiotringMode.Lightmapped)
                            {
                                Lightmapped = true;
                            }

                            if (Application.isPlaying)
                            {
                                if (mode == PiotringMode.Simple)
                                {
                                    // A default property is added only when none were configured
                                    // and the wrapper's material definition ID is 1.
                                    if (MaterialPropertiesToRecord.Count == 0)
                                    {
                                        if (RendererWrapper.material.MaterialDefinition.ID == 1)
                                        {
                                            MaterialPropertiesToRecord.Add("_HDRPhase");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case PiotringMode.Cam:
                    {
                        DampedCameraFollower follower = GetComponent<DampedCameraFollower>();
                        if (follower != null)
                        {
                            Camera = follower.CameraToFollow;
                        }
                    }
                    break;
                case PiotringMode.SkinnedMesh:
                case PiotringMode.WeaponSkinnedMesh:
                case PiotringMode.EnemySlave:
                    {
                        SkinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();

                        if (SkinnedMeshRenderer != null)
                        {
                            RendererWrapper = GetComponent<RendererWrapper>();
                            // Unlike the mesh branch, the renderer is assigned and Init called
                            // only for a newly added wrapper; a reused wrapper keeps its own.
                            if (RendererWrapper == null || (RendererWrapper != null && RendererWrapper.IsDestroyed))
                            {
                                RendererWrapper = gameObject.AddComponent<RendererWrapper>();
                                RendererWrapper.Renderer = SkinnedMeshRenderer;

                                if (Application.isPlaying)
                                {
                                    RendererWrapper.Init();
                                }
                            }

                            if (mode == PiotringMode.WeaponSkinnedMesh)
                            {
                                CameraRelative = true;
                            }
                        }
                    }
                    break;
                case PiotringMode.EnemyMaster:
                    {
                        // Each body part runs its own Initialize; parts already initialized only
                        // collect their properties again.
                        foreach (LanridorThis lanridor in BodyPiotrs)
                        {
                            lanridor.Initialize();
                        }
                    }
                    break;
                case PiotringMode.Light:
                    {
                        Light = GetComponent<Light>();
                    }
                    break;
                case PiotringMode.Particle:
                    {
                        ParticleSystem = GetComponent<ParticleSystem>();
                    }
                    break;
            }
            Initialized = true;
        }

        // Reached even when already initialized; the list was emptied on the first call, so
        // repeats add nothing unless names were added since.
        if (Application.isPlaying)
        {
            CollectRecordableProperties();
        }
    }

    public void CollectRecordableProperties()
    {
        if (Application.isPlaying)
        {
            for (int i = 0; i < MaterialPropertiesToRecord.Count; i++)
            {
                // RendererWrapper must be set whenever the list is not empty, and Initialize sets
                // it only in mesh and skinned mesh modes.
                RendererWrapper.AddRecordableProperty(MaterialPropertiesToRecord[i]);
            }

            MaterialPropertiesToRecord.Clear();
        }
    }

    public Transform GetCurrentBone()
    {
        // Bones are copied once, so later changes to the renderer's bones array are not seen here.
        if (BonesCache == null)
        {
            BonesCache = new Transform[SkinnedMeshRenderer.bones.Length];

            for (int i = 0; i < SkinnedMeshRenderer.bones.Length; i++)
            {
                BonesCache[i] = SkinnedMeshRenderer.bones[i];
            }
        }
        return this.BonesCache[CurrentBoneIndex];
    }

    public int CountBodyParts()
    {
        return BodyPiotrs.Count;
    }

    public LanridorThis GetBodyLanridor(int index)
    {
        return BodyPiotrs[index];
    }

    public void AcquireMimic()
    {
        if (SHReplaysManager.Instance.IsRecording)
        {
            if (Mimic == null)
            {
                Mimic = GetMimic();
            }

            // A null mimic, as for EnemySlave, leaves MimicObject null, and Record then does
            // nothing.
            if (Mimic != null && MimicObject == null)
            {
                MimicObject = Mimic.AcquireMimic(this);

                MimicObject.IsWeapon = CameraRelative;
            }
        }
    }

    public void ReleaseMimic()
    {
        if (Mimic != null && MimicObject != null)
        {
            MimicObject.Release(this);
            // Clearing the reference lets AcquireMimic take a new object on the next start.
            MimicObject = null;
        }
    }

    private SHMimic GetMimic()
    {
        SHMimic mimic = null;

        Transform = transform;
        // EnemySlave has no case here, so it gets a null mimic.
        switch (mode)
        {
            case PiotringMode.Simple:
            case PiotringMode.Lightmapped:
            case PiotringMode.Weapon:
                mimic = SHReplaysManager.Instance.MimicsManager.GetMimic<SHMeshMimic>(this);
                break;
            case PiotringMode.Cam:
                mimic = SHReplaysManager.Instance.MimicsManager.GetMimic<SHCameraMimic>(this);
                break;
            case PiotringMode.SkinnedMesh:
            case PiotringMode.WeaponSkinnedMesh:
                mimic = SHReplaysManager.Instance.MimicsManager.GetMimic<SHSkinnedMeshMimic>(this);
                break;
            case PiotringMode.EnemyMaster:
                mimic = SHReplaysManager.Instance.MimicsManager.GetMimic<SHEnemyBodyMimic>(this);
                break;
            case PiotringMode.Light:
                mimic = SHReplaysManager.Instance.MimicsManager.GetMimic<SHLightMimic>(this);
                break;
            case PiotringMode.Particle:
                mimic = SHReplaysManager.Instance.MimicsManager.GetMimic<SHParticleSystemMimic>(this);
                break;
        }

        return mimic;
    }

    private void FixedUpdate()
    {
        if (!AutoRecording)
        {
            return;
        }

        // For Simple mode counter goes 0 to -1, raising the key and resetting to 3; then 2, 1, 0
        // raises it again, so a key every third fixed step. Light, reset to 6, gets one every
        // sixth step; weapons, reset to 0, get one every step.
        counter -= 1;
        if (counter <= 0)
        {
            recordKey = true;

            if (mode == PiotringMode.Weapon || mode == PiotringMode.WeaponSkinnedMesh)
            {
                counter = 0;
            }
            else if (mode == PiotringMode.Light)
            {
                counter = 6;
            }
            else
            {
                counter = 3;
            }
        }
    }
}

public static class LanridorThisExtensionMethods
{
    public static void ReleaseRecorders(this GameObject gameObject)
    {
        // GetComponentsInChildren without includeInactive skips inactive objects and includes the
        // game object's own components.
        LanridorThis[] recorders = gameObject.GetComponentsInChildren<LanridorThis>();
        for (int i = 0; i < recorders.Length; i++)
        {
            recorders[i].ReleaseMimic();
        }
    }
}
