/*
 * Sets up the main camera's replay recorder from inspector values, and on load can queue the start
 * of capture. ApplyReplaySetup stops capture first and then turns the recorder on or off by
 * CaptureType. It queues a restart only if capture was running before and replays stay on. On
 * quit, capture is ended and the manager disposed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Utilities;
using Utilities.Replays;

public class ReplaySetup : MonoBehaviour
{
    public enum ReplayType
    {
        NoReplays,
        MainCameraReplays
    }

    public ReplayType CaptureType = ReplayType.MainCameraReplays;
    public int CaptureHeight = 420;
    public int CaptureFPS = 60;

    public bool AutostartReplayCaptureOnLevelLoad = true;

    void Start()
    {
        ApplyReplaySetup();
        if (AutostartReplayCaptureOnLevelLoad)
        {
            DelayedInvokeMarshal.Instance.Enqueue(LevelFlowControl.StartCapturingReplay);
        }
    }
	
    public void ApplyReplaySetup()
    {
        // Read before the stop below, so that a capture that was running can be resumed
        // afterwards.
        var wasCapturing = ReplayManager.Instance.IsCapturing;
        LevelFlowControl.StopCapturingReplay();

        var mainCameraRecorderBehavior = CameraManager.Instance.StandardCamera.GetComponent<ReplayRecorder>();

        if (CaptureType == ReplayType.NoReplays)
        {
            mainCameraRecorderBehavior.enabled = false;
            return;
        }

        if (CaptureType == ReplayType.MainCameraReplays)
        {
            mainCameraRecorderBehavior.enabled = true;

            // The recorder reads FrameHeight when it resets its dimensions, which happens in Awake
            // and in StartRecording.
            mainCameraRecorderBehavior.FrameHeight = CaptureHeight;
            mainCameraRecorderBehavior.CaptureFPS = CaptureFPS;
            ReplayManager.Instance.CaptureFPS = CaptureFPS;
        }

        if (wasCapturing)
        {
            DelayedInvokeMarshal.Instance.Enqueue(LevelFlowControl.StartCapturingReplay);
        }

    }
    void OnApplicationQuit()
    {
        ReplayManager.Instance.EndCapture();
        ReplayManager.Instance.Dispose();
    }
}
