/*
 * A breakable chunk made of a combined mesh plus a list of pre-built shard objects, which can
 * serve as a hidden melee weapon, a thrown object, or a burst of flying shards. Awake takes the
 * LanridorThis component on the same object as its recorder. Explode and PrepareToShatter both
 * hide the combined renderer and activate the shards; Explode also launches them, reparents them
 * to the debris folder and destroys the chunk itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShardsChunk : MonoBehaviour
{
    public new Collider collider;

    public Mesh CombinedMesh;

    [Header("Attack")]
    public AttackMode attackMode;
    public DamageMode damageMode;

    [Header("Throw")]
    public DamageMode thorwDamageMode;

    [Header("Attack Animation")]
    public Vector3 ContainerDefaultRotationEuler;
    public Vector3 ContainerDefaultPosition;
    public Vector3 ContainerAttackRotationEuler;
    public Vector3 ContainerAttackPosition;

    public List<Shard> Shards = new List<Shard>();

    [Header("Explosion")]
    public float ShardLinearVelocity = 5f;
    public float ShardAngularVelocity = 10f;

    /// <summary>
    /// Holds references to one shard's object and components, filled in through serialization.
    /// </summary>
    [Serializable]
    public class Shard
    {
        public GameObject gameObject;
        public Rigidbody rigidbody;
        public Collider collider;
        public MeshRenderer renderer;
    }

    public enum AttackMode
    {        
        Hit,
        Explode,        
        Throw
    }

    public enum DamageMode
    {
        Stun,
        Kill,
        Shatter,
        Cut
    }

    public LanridorThis Recorder { get; protected set; }

    public void Awake()
    {
        // Needs a LanridorThis on the same object. With Custom mode, recording starts only through
        // PrepareToThrow or UseChunkAsMeleeWeapon.
        Recorder = GetComponent<LanridorThis>();
        Recorder.StartRecordingMode = LanridorThis.EStartRecordingMode.Custom;
    }

    public void SetAsMeleeWeapon(Material newMaterial, bool castShadows = false)
    {
        gameObject.SetActive(false); // will be set to true by arm melee
        // The collider stays off until PrepareToThrow turns it back on.
        collider.enabled = false;

        var renderer = gameObject.GetComponent<MeshRenderer>();
        renderer.sharedMaterial = newMaterial;
        renderer.castShadows = castShadows;
    }

    public void Explode(Vector3 origin, Material newMaterial)
    {
        gameObject.SetActive(true);
        gameObject.transform.parent = Folders.Debris;

        // Disable container
        gameObject.GetComponent<MeshRenderer>().enabled = false;

        for (int i = 0; i < Shards.Count; i++)
        {
            var shard = Shards[i];

            // Move to origin
            gameObject.transform.position = origin;

            // Set shard visible
            shard.gameObject.SetActive(true);
            shard.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

            // Apply velocity
            var dir = -Camera.main.transform.forward.normalized + UnityEngine.Random.insideUnitSphere*0.25f + Vector3.up*0.5f;
            shard.rigidbody.velocity = dir.normalized * ShardLinearVelocity;
            shard.rigidbody.angularVelocity = UnityEngine.Random.insideUnitSphere * ShardAngularVelocity;

            var animHDRPhase = AnimHDRPhase.AddAnimHDRPhaseComponent(shard.gameObject, 0f, 2f, 0.125f);
            animHDRPhase.DestroyOnAnimEnd = true;

            // Parent shard
            shard.gameObject.transform.parent = Folders.Debris;
        }

        // The shards were moved under Folders.Debris first, so they are not destroyed along with
        // this chunk.
        Destroy(gameObject, 0f);
    }

    /// <summary>
    /// Shows the shards with interpolation but leaves them parented here and gives them no
    /// velocity.
    /// </summary>
    public void PrepareToShatter()
    {
        // Hide combined
        gameObject.GetComponent<MeshRenderer>().enabled = false;

        for (int i = 0; i < Shards.Count; i++)
        {
            var shard = Shards[i];
            // Set shard visible
            shard.gameObject.SetActive(true);

            shard.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        }
    }

    public void PrepareToThrow()
    {
        collider.enabled = true;
        gameObject.GetComponent<MeshRenderer>().enabled = true;
        Recorder.StartRecording();
    }

    public void UseChunkAsMeleeWeapon()
    {
        gameObject.SetActive(true);
        #region fix for melee chunks combining
        //combined chunks can have their shards repositioned
        if (CombinedMesh != null)
        {
            GetComponent<MeshFilter>().mesh = CombinedMesh;
        }
        #endregion
        // Weapon mode is set before StartRecording so that recording begins in that mode.
        Recorder.mode = LanridorThis.PiotringMode.Weapon;
        Recorder.StartRecording();
    }
}
