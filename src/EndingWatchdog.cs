/*
 * Schedules Notification to show after TimeOut once StartWatching is called. If the player later
 * moves after a grace period, it cancels the scheduled call and disables itself.
 */
using System;
using UnityEngine;
using Assets.Scripts.Utilities;

public class EndingWatchdog : MonoBehaviour
{
    public Transform Target;
    public Transform LookTarget;
    public string Notification = string.Empty;
    public float TimeOut = 10.0f;

    private Guid actionHandle = Guid.Empty;
    private int delayCounter = 5;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        --delayCounter;

        if (actionHandle != Guid.Empty && PlayerActions.CURRENT.GetComponent<PlayerController>().LastFrameMovement.magnitude > 0.01f && delayCounter < 0)
        {
            DelayedInvokeMarshal.Instance.Cancel(actionHandle);
            this.enabled = false;
        }
    }

    public void StartWatching()
    {
        // Grace period counted in Update calls: the counter must drop below zero, so movement in
        // the first 120 Updates after StartWatching does not cancel.
        delayCounter = 120;

        actionHandle = DelayedInvokeMarshal.Instance.Enqueue(() =>
        {
            if (Notification != string.Empty)
            {
                TextManager.DisplayQuick(Notification, 1.0f);
            }
        }, TimeOut, true);
    }
}
