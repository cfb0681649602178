using UnityEngine;

public class IdleStandBehaviour : StateMachineBehaviour
{
    public float SwitchToHipTimeMin = 1.0f;
    public float SwitchToHipTimeMax = 2.0f;

    public float SwitchToHipBreakTimeMin = 1.0f;
    public float SwitchToHipBreakTimeMax = 2.0f;

    private float elapsedTime = 0.0f;
    private float switchToHipTime = 0.0f;
    private float switchToHipBreakTime = 0.0f;

    public PuppetController PuppetController;

    /// <summary>
    /// Private to this asset's behaviour instance, so the state is shared by all animators that use
    /// the same controller state.
    /// </summary>
    private IdleState state = IdleState.Ironsights;

    /// <summary>
    /// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.IsName("Idle_Hip"))
        {
            switchToHipBreakTime = Random.Range(SwitchToHipBreakTimeMin, SwitchToHipBreakTimeMax);
            state = IdleState.Hip;
        }
        else if (stateInfo.IsName("Idle_HipBreak1"))
        {
            state = IdleState.HipBreak1;
        }
        else if (stateInfo.IsName("Idle_HipBreak2"))
        {
            state = IdleState.HipBreak2;
        }
        else if (stateInfo.IsName("Idle_Ironsights"))
        {
            // Each entry to ironsights picks a new random delay within the configured min/max
            // before switching to hip.
            switchToHipTime = Random.Range(SwitchToHipTimeMin, SwitchToHipTimeMax);
            state = IdleState.Ironsights;
        }
        // The timer restarts on every state entry, including the break states.
        elapsedTime = 0.0f;
    }

    /// <summary>
    /// OnStateUpdate is called right after Animator.OnAnimatorMove()
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Unscaled time keeps the idle timing steady during slow motion or pause.
        elapsedTime += Time.unscaledDeltaTime;

        switch (state)
        {
            case IdleState.Ironsights:
                if (elapsedTime >= switchToHipTime)
                {
                    // Stays set every frame after the delay until the animator transitions.
                    // OnStateExit clears it back to 0.
                    animator.SetInteger("RifleIdle", 1);
                }
                break;

            case IdleState.Hip:
                if (elapsedTime >= switchToHipBreakTime)
                {
                    // The int overload excludes the upper bound, so this picks break 2 or 3 and
                    // maps to HipBreak1 or HipBreak2.
                    animator.SetInteger("RifleIdle", Random.Range(2, 4));
                }
                break;
        }
    }

    /// <summary>
    /// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Resets the parameter so the next state does not immediately retrigger a transition.
        animator.SetInteger("RifleIdle", 0);
        elapsedTime = 0.0f;
    }

    /// <summary>
    /// OnStateMachineEnter is called when entering a statemachine via its Entry Node
    /// </summary>
    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
    }

    /// <summary>
    /// OnStateMachineExit is called when exiting a statemachine via its Exit Node
    /// </summary>
    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
    }

    private enum IdleState
    {
        Ironsights,
        Hip,
        HipBreak1,
        HipBreak2,
    }
}
