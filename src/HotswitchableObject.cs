using System;
using UnityEngine;

/// <summary>
/// An object the player can hotswitch into (a server). The level turns Enterable on; PlayerActions
/// sets EnteringStarted and then Entered and calls the matching callbacks, and moves the player to
/// TargetPosition.
/// </summary>
public class HotswitchableObject : MonoBehaviour
{
    public Transform TargetPosition;

    public bool Enterable;

    public bool EnteringStarted;

    public bool Entered;

    public Action OnEnteringStarted;

    public Action OnEnter;

    private Renderer[] renderers;

    private float focusEffectIntensity;

    private void Awake()
    {
        renderers = GetComponentsInChildren<Renderer>();
    }

    /// <summary>
    /// Called every frame while the ready hotswitch aims at this object, so the highlight builds up
    /// in real time and fades once the aim leaves.
    /// </summary>
    public void SetHotswitchFocus(bool focus)
    {
        focusEffectIntensity = InteractiveObject.FocusStep(focusEffectIntensity, focus);
    }

    private void Update()
    {
        InteractiveObject.SetOnMaterials(renderers, "_Focus", focusEffectIntensity);
        SetHotswitchFocus(false);
    }
}
