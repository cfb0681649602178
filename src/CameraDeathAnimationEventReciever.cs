/*
 * Forwards the animation event that marks the end of the camera death animation to
 * PlayerActions.CURRENT.OnCameraDeathComplete, through a delegate bound in Awake.
 */
using UnityEngine;

public class CameraDeathAnimationEventReciever : MonoBehaviour
{
    private void Awake()
    {
        this.OnDeathEffectComplete = new CameraDeathAnimationEventReciever.DeathComplete(PlayerActions.CURRENT.OnCameraDeathComplete);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void OnDeathAnimationComplete()
    {
        this.OnDeathEffectComplete();
    }

    public CameraDeathAnimationEventReciever.DeathComplete OnDeathEffectComplete;

    public delegate void DeathComplete();
}
