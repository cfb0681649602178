/*
 * Lets a PuppetController move only when the animator layer is not in one of a set of states.
 */
using UnityEngine;

public class BaseLayerBehaviour : StateMachineBehaviour
{
    
    public PuppetController PuppetController;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (PuppetController != null)
        {
            // Set when each state is entered and kept until the next one. The puppet cannot move
            // in these seven states (the crouch transitions, the ironsights and hip idles, and
            // Jump) and can move in all others.
            PuppetController.CanMove = 
               !(stateInfo.IsName("StandToCrouch") ||
				stateInfo.IsName("CrouchToStand") || 
				stateInfo.IsName("Idle_Ironsights") ||  
				stateInfo.IsName("Idle_Hip") ||  
				stateInfo.IsName("Idle_HipBreak1") ||  
				stateInfo.IsName("Idle_HipBreak2") ||
			    stateInfo.IsName("Jump"));
        }
    }

    /// <summary>
    /// Does nothing, so CanMove keeps its last value until another state is entered.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
