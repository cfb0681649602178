using UnityEngine;

/// <summary>
/// The hotswitch part of the crosshair. Crosshair2D shows and hides it; it reads Active while the
/// hotswitch power is ready.
/// </summary>
public class HotswitchCrosshair : MonoBehaviour
{
    public enum HotswitchState
    {
        Inactive,
        Active
    }

    public static HotswitchCrosshair Instance;

    public HotswitchState State { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        // TeleportPower counts its time below zero once the cooldown is over.
        bool ready = TeleportPower.Instance != null && TeleportPower.Instance.time < 0f;
        State = ready ? HotswitchState.Active : HotswitchState.Inactive;
    }
}
