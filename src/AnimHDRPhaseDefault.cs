/*
 * Shared timing and curves that AnimHDRPhase copies or reads when its UseDefaults flag is set;
 * serializable so they can be edited in the inspector.
 */
using UnityEngine;
using Utilities.CameraEffects;

[System.Serializable]
public class AnimHDRPhaseDefault
{
    public float ScaledTimeDelay = 0f;

    public float Duration = 1.0f;
    
    public AnimationCurveWrapper HDRPhaseCurve = new AnimationCurveWrapper("HDRPhase", Color.magenta);
    public AnimationCurveWrapper ScaleCurve = new AnimationCurveWrapper("Scale", Color.magenta);
}
