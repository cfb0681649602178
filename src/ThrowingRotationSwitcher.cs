/*
 * Tweens this object's local rotation and position to the configured targets over 0.5 seconds,
 * after a 0.2 second delay, with exponential ease-out, keeping the tween in a field.
 */
using UnityEngine;
using Holoville.HOTween;

public class ThrowingRotationSwitcher : MonoBehaviour
{
    public Vector3 targetLocalRotation;
    public Vector3 targetLocalPosition;

    public Vector3 clipboardRotation;
    public Vector3 clipboardPosition;

    Tweener tween;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SwitchToThrowing()
    {
        tween = HOTween.To(transform, 0.5f, new TweenParms().Delay(0.2f).Prop("localRotation", Quaternion.Euler(targetLocalRotation)).Prop("localPosition", targetLocalPosition).Ease(EaseType.EaseOutExpo));
    }
}
