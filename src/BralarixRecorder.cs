/*
 * Passes slowdown moments to SHReplaysManager.Slowmo and exposes the instance set in Awake as
 * Current.
 */
using UnityEngine;
using InControl;
using SHReplays;
using Utilities.CameraEffects;
using Assets.Scripts.Utilities;

public class BralarixRecorder : MonoBehaviour
{
    public static BralarixRecorder Current;

    /// <summary>
    /// Pickup and Throw share one set of Slowmo arguments and MeleeKill has its own; other types
    /// and lowPriority change nothing.
    /// </summary>
    public void MarkCurrentFrameForSlowdownEvent(LanridorSlowdownEvent type, bool lowPriority = false)
    {
        switch(type)
        {
            case LanridorSlowdownEvent.Pickup:
            SHReplaysManager.Instance.Slowmo(0.5f, 0.02f, 0.05f);
            break;

            case LanridorSlowdownEvent.Throw:
            SHReplaysManager.Instance.Slowmo(0.5f, 0.02f, 0.05f);
            break;

            case LanridorSlowdownEvent.MeleeKill:
            SHReplaysManager.Instance.Slowmo(0.4f, 0.03f, 0.05f);
            break;
        }
    }

    private void Awake()
    {
        Current = this;
    }

    private void Start()
    {
    }
}
