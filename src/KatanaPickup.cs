/*
 * Physics pickup for a dropped or thrown katana. On contact with the environment it plays bounce
 * sounds until a slow contact plays a final one, and contact with a bullet shatters it. When the
 * player picks it up successfully, or an enemy picks it up, it removes FixedJoint and schedules
 * the body part referenced by BodyPart to shatter 0.3 s later. Pieces from that body part inherit
 * its motion. Detaching from an enemy moves the pickup back to the pickup layers.
 */
using System.Collections.Generic;
using Assets.Scripts.Utilities;
using UnityEngine;


public class KatanaPickup : GunPickup
{
    public GameObject BodyPart;

    public FixedJoint FixedJoint;

    private Rigidbody rigidbody;

    private GameObject katanaBounceLast;

    /// <summary>
    /// Set when a slow contact plays the final bounce sound. After that, contacts with the
    /// environment stay silent until Pickup clears it.
    /// </summary>
    private bool onTheGround;

    /// <summary>
    /// Makes SlowDown work only once.
    /// </summary>
    private bool slowedDown;

    private List<GameObject> katanaBounceClips = new List<GameObject>();

    private void Awake()
    {
    }

    public override void Start()
    {
        base.Start();
        katanaBounceClips.Add(AudioManager.AudioClipsGameObjects["Sounds/katana_bounce_1"]);
        katanaBounceClips.Add(AudioManager.AudioClipsGameObjects["Sounds/katana_bounce_2"]);
        katanaBounceClips.Add(AudioManager.AudioClipsGameObjects["Sounds/katana_bounce_3"]);
        katanaBounceLast = AudioManager.AudioClipsGameObjects["Sounds/katana_bounce_last"];
    }

    public void SlowDown()
    {
        if (!slowedDown)
        {
            if (rigidbody == null)
            {
                rigidbody = gameObject.GetComponent<Rigidbody>();
            }
            if (rigidbody != null)
            {
                // Keeps 10% of linear speed and 50% of spin; for example 20 m/s becomes 2 m/s.
                rigidbody.velocity *= 0.1f;
                rigidbody.angularVelocity *= 0.5f;
            }
            slowedDown = true;
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        // The bullet check and the environment check are independent, so one contact can run both.
        if (col.gameObject.layer == LayerMask.NameToLayer("Bullets"))
        {
            Shatter();
        }
        if (col.gameObject.layer == LayerMask.NameToLayer("Environment"))
        {
            if (rigidbody == null)
            {
                rigidbody = gameObject.GetComponent<Rigidbody>();
            }
            // Contacts below 0.8 m/s count as coming to rest and play the final bounce sound once;
            // faster contacts play a random bounce clip.
            if (rigidbody.velocity.magnitude < 0.8f && !onTheGround)
            {
                AudioManager.Instance.PlaySound(katanaBounceLast, col.contacts[0].point, 0);
                onTheGround = true;
            }
            else if (!onTheGround)
            {
                AudioManager.Instance.PlaySound(katanaBounceClips[Random.Range(0, katanaBounceClips.Count)], col.contacts[0].point, 0);
            }
        }
    }

    protected override int GetPickupLayer()
    {
        return LayerMask.NameToLayer("KatanaPickup");
    }

    public void DisablePhysics(bool isKinematic = true, bool disableInterpolation = true)
    {
        Rigidbody component = gameObject.GetComponent<Rigidbody>();
        component.velocity = Vector3.zero;
        component.angularVelocity = Vector3.zero;
        component.isKinematic = isKinematic;
        if (disableInterpolation)
        {
            component.interpolation = RigidbodyInterpolation.None;
        }
    }

    public override bool Pickup()
    {
        var result = base.Pickup();
        if (result)
        {
            // Runs only when the base pickup succeeds, but onTheGround is reset in either case.
            DelayedInvokeMarshal.Instance.Enqueue(ShatterBodyPart, .3f);
            if (FixedJoint != null)
            {
                Destroy(FixedJoint);
                FixedJoint = null;
            }
        }
        onTheGround = false;
        return result;
    }

    public override void OnEnemyPickup()
    {
        DelayedInvokeMarshal.Instance.Enqueue(ShatterBodyPart, .3f);
        if (FixedJoint != null)
        {
            Destroy(FixedJoint);
            FixedJoint = null;
        }
    }

    public void ShatterBodyPart()
    {
        if (BodyPart != null)
        {
            BriraroAiBodyPart component = BodyPart.GetComponent<BriraroAiBodyPart>();
            if ((bool)component)
            {
                Rigidbody component2 = BodyPart.GetComponent<Rigidbody>();
                List<GameObject> list = new List<GameObject>();

                // Armored parts lose their armor first and are then shattered. Pieces from both
                // cuts get the body part's velocities.
                if (component.BodyPartMeshCutter.IsArmored)
                {
                    list = component.BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.BreakArmor);
                }
                List<GameObject> collection = component.BodyPartMeshCutter.RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter);
                collection.AddRange(list);
                for (int i = 0; i < collection.Count; i++)
                {
                    GameObject gameObject = collection[i];
                    Rigidbody component3 = gameObject.GetComponent<Rigidbody>();
                    // Needs a Rigidbody on the body part and on every piece returned.
                    component3.velocity = component2.velocity;
                    component3.angularVelocity = component2.angularVelocity;
                }
            }
        }
    }

    public override void DetachFromEnemy()
    {
        base.DetachFromEnemy();
        // Puts the whole hierarchy on the KatanaPickup layer, then moves the KatanaThrow child's
        // object alone to Pickups; that child has to exist.
        gameObject.SetLayerRecursively(LayerMask.NameToLayer("KatanaPickup"));
        var katanaThrow = this.GetComponentInChildren<KatanaThrow>();
        katanaThrow.gameObject.layer = LayerMask.NameToLayer("Pickups");
    }
}
