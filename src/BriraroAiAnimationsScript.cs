/*
 * Mirrors the animator's Punch and Hit states into flags on the assigned BriraroAiController.
 * Entering a state sets its flag and leaving it clears the flag. Nothing happens until Controller
 * is set.
 */
using UnityEngine;

public class BriraroAiAnimationsScript : StateMachineBehaviour
{
    public BriraroAiController Controller { get; set; }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Controller != null)
        {
            if (stateInfo.IsName("Punch"))
            {
                Controller.IsInPunchAnim = true;
            }

            if (stateInfo.IsName("Hit"))
            {
                Controller.IsInHitAnim = true;
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Controller != null)
        {
            if (stateInfo.IsName("Punch"))
            {
                Controller.IsInPunchAnim = false;
                // Every exit from Punch also calls SetNextPunchAnim on the controller's _animator,
                // after IsInPunchAnim is cleared.
                Controller._animator.SetNextPunchAnim();
            }

            if (stateInfo.IsName("Hit"))
            {
                Controller.IsInHitAnim = false;
            }
        }
    }
}
