/*
 * Keeps a list of child fish bodies kinematic from Start until a glass-shatter event hands them to
 * physics. fillBucket rebuilds the list from every child that carries ThrowableItem and replaces
 * the earlier contents.
 */
using JetBrains.Annotations;
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;

public class FishContainer : GlassShatterEventReceiver
{
    public List<GameObject> fishBucket = new List<GameObject>();

    private void setFishKinematics(bool value)
    {
        foreach (GameObject fish in fishBucket)
        {
    Debug.Log("rybe zmieniam");
            // Every entry needs a Rigidbody; without one, this line throws.
            fish.GetComponent<Rigidbody>().isKinematic = value;
        }
    }

    public void fillBucket()
    {
        fishBucket = new List<GameObject>();
        ThrowableItem[] thrownableObjects = GetComponentsInChildren<ThrowableItem>();
        foreach (ThrowableItem obj in thrownableObjects)
        {
            fishBucket.Add(obj.gameObject);
        }
    }

    public override void receiveGlassShatterEvent()
    {
        Debug.Log("odbieram event");
        setFishKinematics(false);
    }

    // Use this for initialization
    void Start()
    {
        setFishKinematics(true);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
