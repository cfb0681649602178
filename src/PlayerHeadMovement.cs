/*
 * Copies Time.timeScale into the Animator's Timescale parameter every frame, so the animator can
 * follow slow motion such as the slow-motion jump's forced scale.
 */
using UnityEngine;

public class PlayerHeadMovement : MonoBehaviour 
{
	Animator anim ;
	CharacterController characterController ;
	PlayerController playerController ;

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		Animate() ;
	}
	
	void Animate()
	{
		anim.SetFloat("Timescale",Time.timeScale);
	}
}
