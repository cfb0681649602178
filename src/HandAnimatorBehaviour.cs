using UnityEngine;

public class HandAnimatorBehaviour : StateMachineBehaviour
{
    /// <summary>
    /// True only while a Punch or Throw state is playing.
    /// </summary>
    private bool scaledTime = false;

    public delegate void OnStateExitDelegate(AnimatorStateInfo stateInfo, int layerIndex);
    public OnStateExitDelegate OnAnimatorStateExit;

    /// <summary>
    /// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName("Punch") || stateInfo.IsName("Throw"))
        {
            scaledTime = true;
        }
        else
        {
            scaledTime = false;
        }
    }

    /// <summary>
    /// OnStateUpdate is called right after Animator.OnAnimatorMove()
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Punch and Throw follow Time.timeScale, so they slow with slow motion. Every other state
        // plays at normal speed even while time is scaled.
        animator.speed = scaledTime ? Time.timeScale : 1f;
    }

    /// <summary>
    /// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Optional callback. Listeners receive the exiting state's info and layer.
        if (OnAnimatorStateExit != null)
        {
            OnAnimatorStateExit.Invoke(stateInfo, layerIndex);
        }
    }
}
