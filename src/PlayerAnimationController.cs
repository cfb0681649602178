/*
 * Feeds an Animator from the parent's PlayerController. Each frame it smooths the move direction
 * and the facing, then sends the signed angle between them and the raw speed. Outside the level
 * named in Start, the object switches itself off, so Update never runs there.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    public Transform weapon ;
    
    PlayerController controller ;
    Animator animator ;
    
    // Use this for initialization
    void Start()
    {
        controller = transform.parent.GetComponent<PlayerController>();
        animator = GetComponent<Animator>();
        
        if(Application.loadedLevelName != "LevelTest#77 HackerRoom")
        {
            gameObject.SetActive(false);
            return ; 
        }
    }

    Vector3 smoothAgentVelocity ;
    Vector3 smoothAimDirection ;

    void Update()
    {
        Vector3 agent_play = transform.parent.TransformDirection(controller.velocity);
        agent_play.y = 0;
        agent_play.Normalize();
        
        // Each frame the smoothed vector keeps 75% of itself and gains 25% of the new unit
        // direction. Starting from zero under a steady direction, it reaches 0.25, then 0.4375.
        smoothAgentVelocity *= 0.75f ;
        smoothAgentVelocity += agent_play * 0.25f ;
        
        Vector3 aim_dir = transform.forward ;
        aim_dir.y = 0 ;
        aim_dir.Normalize();
        
        smoothAimDirection *= 0.75f ;
        smoothAimDirection += aim_dir * 0.25f ;
        
        // Vector3.Angle gives 0 to 180, and the sign of the cross product's y marks the side, so
        // the result runs from -180 to 180. Mathf.Sign(0) is 1, so parallel vectors count as
        // positive.
        float aimMoveAngle = Vector3.Angle(smoothAgentVelocity,smoothAimDirection) * Mathf.Sign(Vector3.Cross(smoothAgentVelocity,smoothAimDirection).y);
        
        animator.SetFloat("AimMoveAngle",aimMoveAngle);
        animator.SetFloat("Speed",controller.velocity.magnitude);
    }
    
    void OnAnimatorIK(int layerIndex)
    {
    }
    
    void OnFootstep()
    {
    }
}
