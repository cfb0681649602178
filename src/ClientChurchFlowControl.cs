/*
 * Provides hooks for a NodeCanvas-driven sequence. The methods returning Status are polled, giving
 * Running until their condition holds and Success once it does. The void methods toggle player
 * control, the GUI background, the TVs and the disappearing effect. Fields keep state between
 * calls: cached CameraLook components shared by the lock and unlock methods, eased progress for
 * VideoTesting, and the waypoint list that TakeOverControl consumes.
 */
using InControl;
using NodeCanvas;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utilities.CameraEffects;

public class ClientChurchFlowControl : MonoBehaviour
{
    /// <summary>
    /// Set from outside this class; RunTerminalIntro succeeds only once it is true.
    /// </summary>
    public bool TerminalIntroFinished;
    public bool CloseToTeminalATM;
    private float accumulatedWalking;

    private CameraLook[] cameraLooks = new CameraLook[0];

    private float videoTestingProgress = 1.0f;
    private float videoTestingProgressTarget = 1.0f;

    public Material TVScreen;

    private List<Transform> pathway = new List<Transform>();
    private List<Transform> lookats = new List<Transform>();

    public float WalkingSpeed = 1.5f;

    private float lookAtTimeout = 4.0f;

    private Vector3 DisapperaingStartPosition = Vector3.zero;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public NodeCanvas.Status RunTerminalIntro()
    {
        // With no interactable view the app is launched and the text overlay cleared; this repeats
        // if the view closes before TerminalIntroFinished is set.
        if (SHGUI.current.GetInteractableView() == null)
        {
            TextManager.THIS.Clear();
            TextManager.THIS.Active = false;

            SHGUI.current.TurnBackgroundOn(true);
            SHGUI.current.LaunchAppByName("APPClientChurch");

            return NodeCanvas.Status.Running;
        }

        if (this.TerminalIntroFinished)
        {
            return NodeCanvas.Status.Success;
        }
        return NodeCanvas.Status.Running;
    }

    public void LockAllPlayerControls()
    {
        PlayerActions.CURRENT.GetComponent<PlayerController>().PlayerControlled = false;

        if (!cameraLooks.Any())
        {
            cameraLooks = GameObject.FindObjectsOfType<CameraLook>();
        }

        foreach (var c in cameraLooks)
        {
            // Sensitivity is set to 1.0 rather than zero; UnlockLooking later restores the
            // original values.
            c.sensitivityX = 1.0f; c.sensitivityY = 1.0f;
        }
    }

    public void UnlockWalking()
    {
        PlayerActions.CURRENT.GetComponent<PlayerController>().PlayerControlled = true;
    }

    public void UnlockLooking()
    {
        // Empty if LockAllPlayerControls never ran, in which case nothing is restored.
        foreach (var c in cameraLooks)
        {
            c.sensitivityX = c.originalSensitivityX;
            c.sensitivityY = c.originalSensitivityY;
        }
    }

    public void TeleportPlayer(Transform target) => PlayerActions.InstantTeleport(target);

    public void TurnOffBackground()
    {
        SHGUI.current.TurnBackgroundOff(false);
    }

    public void TurnOnBackground()
    {
        SHGUI.current.TurnBackgroundOn(true);
    }

    public NodeCanvas.Status WalkingTest(float threshold)
    {
        // The result depends only on this externally set flag; clearing it means a later call does
        // not succeed until it is set again.
        if (CloseToTeminalATM)
        {
            PlayerActions.ShakeGlowReaction();

            CameraEffectsManager.Instance["TextPunch"].Play(PlayMode.Reversed, 2.0f);
            CameraEffectsManager.Instance["Chroma"].Play(PlayMode.Normal, 2.0f);

            CloseToTeminalATM = false;

            return NodeCanvas.Status.Success;
        }

        accumulatedWalking += PlayerActions.CURRENT.GetComponent<PlayerController>().LastFrameMovement.magnitude;
        accumulatedWalking += PlayerActions.CURRENT.GetComponent<PlayerController>().LastFrameMovement.magnitude;

        return NodeCanvas.Status.Running;
    }

    public NodeCanvas.Status VideoTesting()
    {
        // When the effect is not playing it is started reversed with TimeScale 0, so its Time
        // stays under the manual control set below.
        if (CameraEffectsManager.Instance["RegularDisconnect"].State != InterpolatorState.Playing)
        {
            CameraEffectsManager.Instance["RegularDisconnect"].TimeScale = 0.0f;
            CameraEffectsManager.Instance["RegularDisconnect"].Play(PlayMode.Reversed);
        }

        if ((InputManager.ActiveDevice.Action1.IsPressed && InputManager.ActiveDevice.Action1.WasPressed || Input.GetMouseButtonDown(0)))
        {
            // Each press drops the target by 0.22: from 1.0, four presses leave it at 0.12, which
            // the progress can only approach from above, so a fifth press (target -0.10) is needed
            // to pass 0.07.
            videoTestingProgressTarget -= 0.22f;
        }

        // Moves a tenth of the remaining gap per call; for example, 1.0 easing toward 0.78 gives
        // 0.978, so the pace follows the call rate, not elapsed time.
        videoTestingProgress += (videoTestingProgressTarget - videoTestingProgress) / 10.0f;

        if (videoTestingProgress <= 0.07f)
        {
            CameraEffectsManager.Instance["RegularDisconnect"].TimeScale = 1.0f;
            CameraEffectsManager.Instance["RegularDisconnect"].Stop();
            return NodeCanvas.Status.Success;
        }
        else
        {
            videoTestingProgress = Mathf.Clamp(videoTestingProgress, 0.07f, 1.0f);
            Debug.Log(videoTestingProgress);

            CameraEffectsManager.Instance["RegularDisconnect"].Time = videoTestingProgress;
        }

        return NodeCanvas.Status.Running;
    }

    public NodeCanvas.Status TakeOverControl(Transform waypoints)
    {
        Transform playerTransform = PlayerActions.CURRENT.gameObject.transform;

        // Precondition: waypoints needs at least one child, since pathway[0] is read right after;
        // children are taken in hierarchy order.
        if (pathway.Count == 0)
        {
            for (int i = 0; i < waypoints.childCount; ++i)
            {
                pathway.Add(waypoints.GetChild(i));
            }
        }

        if (lookAtTimeout <= 0.0f && lookats.Count > 1)
        {
            lookAtTimeout = 5.0f;
        }
        lookAtTimeout -= Time.deltaTime;

        Transform looktarget = pathway[0];
        Transform looktarget2 = pathway[0];
        if (pathway.Count > 1)
        {
            looktarget2 = pathway[1];
        }

        Vector3 target = looktarget2.position;
        target.y += 1.6f;

        Vector3 subtarget = looktarget.position;
        subtarget.y += 1.6f;

        float distance = Vector3.Distance(subtarget, playerTransform.position);

        
        Vector3 newLookPosition = playerTransform.position - subtarget;

        // Within 0.25 of the current waypoint, 5% of the offset measured from the next waypoint is
        // blended in.
        if (distance < 0.25f)
        {
            newLookPosition *= 0.95f;
            newLookPosition += (playerTransform.position - target) * 0.05f;
        }

        newLookPosition.Normalize();
        // Normalized, then scaled by frame time and a speed that swings by 0.25 either side of
        // WalkingSpeed; with the default 1.5 that is 1.25 to 1.75.
        newLookPosition *= (Time.deltaTime * (WalkingSpeed - Mathf.Sin(Time.realtimeSinceStartup) / 4.0f));

        // Within 0.15 the waypoint is dropped; the 0.25 blend zone is always entered first.
        if (distance < 0.15f)
        {
            pathway.Remove(looktarget);
        }
        
        // Reaching the last waypoint zeroes MovementOffset; a later call, finding the list empty,
        // reloads the waypoints.
        if (pathway.Count == 0)
        {
            PlayerActions.CURRENT.GetComponent<PlayerController>().MovementOffset = Vector3.zero;
            return NodeCanvas.Status.Success;
        }

        PlayerActions.CURRENT.GetComponent<PlayerController>().MovementOffset = newLookPosition;

        return NodeCanvas.Status.Running;
    }

    public NodeCanvas.Status WaitForInput()
    {
        TextManager.SetSubtitle("click to take over the control", true);

        if (InputManager.ActiveDevice.Action1.IsPressed && InputManager.ActiveDevice.Action1.WasPressed || Input.GetMouseButtonDown(0))
        {
            TextManager.SetSubtitle("");
            return Status.Success;
        }
        return Status.Running;
    }

    public Status WaitForExecution(BriraroAiBody enemy)
    {
        return enemy.beingKilled ? NodeCanvas.Status.Success : NodeCanvas.Status.Running;
    }

    public void TurnTVsOn()
    {
        var tvscreens = GameObject.FindObjectsOfType<MonitorScreen>();

        float delay = 0.0f;

        foreach (var tv in tvscreens)
        {
            // Only screens with delay above 9999 get a new one, yet the counter still grows by 0.1
            // per screen, so the third screen found, if reassigned, gets 0.2.
            if (tv.delay > 9999)
            {
                tv.delay = delay;
            }

            tv.activated = false;
            delay += 0.1f;
            tv.tvMat = TVScreen;
        }
    }

    public void StartDisappearing(Transform target)
    {
        target.position = PlayerController.Instance.transform.position;

        ClientBlock.EffectRunning = true;
    }
}
