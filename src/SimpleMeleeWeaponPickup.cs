/*
 * Sets up a melee item lying in the world that can become a SimpleMeleeWeapon. On Awake it chooses
 * the prefabs and collects the shard chunks under it, and it lets enemies take it only when it has
 * a BriraroAiWeaponPickup component. Start gives its rigidbody fixed physics values, or stores
 * them for later if it has no rigidbody. Shattering prepares every chunk before the base shatter
 * runs. EnableColliders switches between the item's own colliders and the chunk colliders.
 * SimpleMeleeWeapon.GetThrowawayGameObject trims this list and sets UseChunksColliders and
 * IsDamaged when partly used chunks are dropped.
 */
using UnityEngine;
using System.Collections.Generic;


public class SimpleMeleeWeaponPickup : ThrowableItem
{
    [Header("Simple Melee Weapon")]
    public bool UseChunksColliders;

    public MeshRenderer DefaultMeshRenderer;

    public bool IsDamaged { get; set; }

    [Header("Default Attack Parameters")]
    public ShardsChunk.AttackMode attackMode;
    public ShardsChunk.DamageMode damageMode;

    [Header("Default Throw Parameters")]
    public ShardsChunk.DamageMode thorwDamageMode;


    [Header("Default Attack Animation")]
    public Vector3 ContainerDefaultRotationEuler;
    public Vector3 ContainerDefaultPosition;

    public Vector3 ContainerAttackRotationEuler;
    public Vector3 ContainerAttackPosition;


    public float attackRange = 1.0f;
    public float attackDuration = 1.0f;
    public float attackDelay = 1.0f;
    /// <summary>
    /// Read by the held weapon as the two arguments to the simplified time shifter started on each
    /// hit.
    /// </summary>
    public Vector2 AttackTimeShiftDurationAmount = Vector2.one;

    /// <summary>
    /// Local to the camera for enemy hits, but used as given for glass scattering.
    /// </summary>
    public Vector3 PushDirection = Vector3.forward;

    [Header("Default Explosion Parameters")]
    public float ShardLinearVelocity = 5;
    public float ShardAngularVelocity = 10;

    public List<GameObject> Hands = new List<GameObject>();
    public List<ShardsChunk> ShardsChunks = new List<ShardsChunk>();


    public override void Awake()
    {
        base.Awake();

        // Only fills in prefabs left empty, so any prefab assigned to the item is kept.
        if (gunPrefab == null)
        {
            gunPrefab = Resources.Load("Prefabs/Weapons/SimpleMeleeWeapon") as GameObject;
        }

        // As in the held weapon, the shattered instance is active only while the chunks are
        // collected and is left inactive afterwards.
        shatteredInstance.SetActive(true);
        gameObject.GetComponentsInChildren(true, ShardsChunks);
        shatteredInstance.SetActive(false);

        // Without the component, the item is always marked unpickable by enemies, whatever value
        // it had before.
        BriraroAiWeaponPickup weaponDefinition = GetComponent<BriraroAiWeaponPickup>();
        if (weaponDefinition != null)
        {
            // Only items with a BriraroAiWeaponPickup component can be taken by enemies.
            unpickableByEnemy = false;

            if (enemyGunPrefab == null)
            {
                enemyGunPrefab = Resources.Load("Prefabs/Weapons/MeleeWeaponBriraroAiWeapon") as GameObject;
            }
        }
        else
        {
            unpickableByEnemy = true;
        }
    }



    public override void Start()
    {
        base.Start();

        // An existing rigidbody gets mass 2 and interpolation. Otherwise a definition with mass
        // 1.5 and the same drag is stored, and angular drag is 0.05 rather than 0.005.
        Rigidbody rigidbody = GetComponent<Rigidbody>();

        if (rigidbody != null)
        {
            rigidbody.mass = 2;
            rigidbody.drag = 0.3f;
            rigidbody.angularDrag = 0.005f;
            rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        }
        else
        {
            rigidBodyDefinition = new RigidBodyDefinition();
            rigidBodyDefinition.Mass = 1.5f;
            rigidBodyDefinition.Drag = 0.3f;
            rigidBodyDefinition.AngularDrag = 0.05f;
        }
    }

    /// <summary>
    /// Chunks are prepared before the base shatter so they are ready when it runs.
    /// </summary>
    protected override void ShatterInternal(Vector3 origin)
    {
        for (int i = 0; i < ShardsChunks.Count; i++)
        {
            ShardsChunk shardsChunk = ShardsChunks[i];
            shardsChunk.PrepareToShatter();
        }

        base.ShatterInternal(origin);
    }

    public override void EnableColliders()
    {
        // Only colliders on this GameObject itself are switched, not those on its children.
        Collider[] colliders = gameObject.GetComponents<Collider>();

        if (UseChunksColliders)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                Collider collider = colliders[i];

                collider.enabled = false;
            }

            for (int i = 0; i < ShardsChunks.Count; i++)
            {
                ShardsChunk shardsChunk = ShardsChunks[i];

                shardsChunk.collider.enabled = true;
            }
        }
        else
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                Collider collider = colliders[i];

                collider.enabled = true;
            }

            for (int i = 0; i < ShardsChunks.Count; i++)
            {
                ShardsChunk shardsChunk = ShardsChunks[i];

                shardsChunk.collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Looks on this object first, then its children, then falls back to the assigned
    /// DefaultMeshRenderer, which may be null if none is assigned.
    /// </summary>
    public MeshRenderer GetMeshRenderer()
    {
        MeshRenderer mesh = gameObject.GetComponent<MeshRenderer>();
        if (mesh == null)
        {
            mesh = gameObject.GetComponentInChildren<MeshRenderer>();
            if (mesh == null)
            {
                mesh = DefaultMeshRenderer;
            }
        }
        return mesh;
    }

}
