/*
 * Drives a camera zoom-out from a progress value that only grows. UpdateSecurityCamera adds
 * progress from player movement plus a small time drift. Every frameSkip frames, Update shapes
 * that progress into an S-curve, sets the proxy FOV between FovStart and FovEnd, snapping to a
 * nearby target FOV, and greys the listed screens.
 */
using NodeCanvas;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HackerCameraObjectTransformer : MonoBehaviour
{
    public Vector3 FinalPosition;
    public float Progress;
    public List<float> TargetFOVs;

    public List<Renderer> ScreensToDarken;

    private float ElapsedTime;
    private int counter = 0;
    public int frameSkip = 1;

    public float FovStart = 3.5f;
    public float FovEnd = 60.0f;

    private float maxProgress = 0f;

    private bool init = false;
    private Vector3 StartPosition, startPlayerPosition;
    private float maxDistance;

    private float smoothedProgressOld, smoothedProgress;

    // Use this for initialization
    void Start()
    {
        StartPosition = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        counter++;
        // The body runs once every frameSkip frames; frameSkip must be at least 1, since zero
        // makes the modulo throw.
        counter %= frameSkip;
        if (counter != 0)
        {
            return;
        }

        // Ratchets progress: any lower value written since the last run is replaced by the highest
        // one seen.
        if (maxProgress < Progress)
        {
            maxProgress = Progress;
        }
        else
        {
            Progress = maxProgress;
        }

        Progress = Mathf.Clamp(Progress, 0.01f, 1f);

        // S-curve mapping: 0.5 maps to 0.5, while 0.25 maps to about 0.007, so the zoom moves
        // slowly at both ends.
        smoothedProgress = Mathf.Pow(Progress, 4.5f) / (Mathf.Pow(Progress, 4.5f) + Mathf.Pow(1 - Progress, 4.5f));
        smoothedProgress = Mathf.Clamp01(smoothedProgress);

        float currentFOV = Mathf.Lerp(FovStart, FovEnd, smoothedProgress);
        float fovToApply = currentFOV;

        if (TargetFOVs.Count > 0)
        {
            float minDistance = TargetFOVs.Min(n => Math.Abs(currentFOV - n));
            // Takes the first target at the smallest distance; for example, a current FOV of 40
            // with targets 30 and 50 gives 30.
            fovToApply = TargetFOVs.First(n => Math.Abs(Math.Abs(currentFOV - n) - minDistance) < 0.001f);

            fovToApply = Mathf.Abs(fovToApply - currentFOV) < 15f ? fovToApply : currentFOV;
        }

        CameraProxy.Instance.fov = fovToApply;

        foreach (Renderer r in ScreensToDarken)
        {
            r.material.SetColor("_Color", Color.Lerp(Color.white, new Color(0.5f, 0.5f, 0.5f, 1f), smoothedProgress));
        }
    }

    public Status UpdateSecurityCamera(float speed)
    {
        if (!init)
        {
            init = true;
            startPlayerPosition = PlayerActions.CURRENT.transform.position;
        }

        // Player movement is scaled by speed/100, and the unscaled-time term adds 0.01 per second
        // even when the player stands still.
        Progress += PlayerActions.CURRENT.GetComponent<PlayerController>().LastFrameMovement.magnitude * (speed / 100f) + Time.unscaledDeltaTime * 0.01f;

        return Status.Running;
    }

    private float easeInOutQuad(float t, float b, float c, float d)
    {
        // Quadratic ease from b by c over duration d; at t = d/2 it returns b + c/2.
        t /= d / 2.0f;

        if (t < 1.0f)
        {
            return c / 2.0f * t * t + b;
        }

        t--;
        return -c / 2.0f * (t * (t - 2) - 1) + b;
    }
}
