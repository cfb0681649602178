using UnityEngine;

/// <summary>
/// The player's bare hand. It drives the hand animator: the hover pose while a pickup is in reach,
/// and the punch, throw and grab moves.
/// </summary>
[RequireComponent(typeof(Animator))]
public class PlayerHand : MonoBehaviour
{
    public enum State
    {
        Idle,
        Hover
    }

    private Animator animator;

    private State handState = State.Idle;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public State HandState
    {
        get { return handState; }
        set
        {
            handState = value;
            animator.SetBool("Hover", value == State.Hover);
        }
    }

    /// <summary>
    /// True while the animator plays the grab move.
    /// </summary>
    public bool IsGrabbing
    {
        get { return animator.GetCurrentAnimatorStateInfo(0).IsName("Grab"); }
    }

    public void Punch()
    {
        animator.SetTrigger("Punch");
    }

    public void Throw()
    {
        animator.SetTrigger("Throw");
    }

    public void Grab()
    {
        animator.SetTrigger("Grab");
    }
}
