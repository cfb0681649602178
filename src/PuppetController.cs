using InControl;
using RootMotion.FinalIK;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the active gamepad each frame and drives the animator parameters, movement, aim layer
/// weight and aim IK weights. Unscaled time keeps all of this unaffected by Time.timeScale.
/// </summary>
public class PuppetController : MonoBehaviour
{
	public Animator Animator;
	public GameObject Camera;
	public AnimationCurve Speed = new AnimationCurve();
	public AnimationCurve AimWeightCurve = new AnimationCurve();
	public AnimationCurve JogWeightCurve = new AnimationCurve();

	public float SpeedValue = 1f;
	public bool CanMove { get; set; }
	public List<IK> AimIKSolvers = new List<IK>();
	// speed going forwards or sideways.
	private float speedX;
	private float speedY;

	// used for calculating weights in aiming animation
	private float aimTime;
	// used for calculating weights in running animations
	private float jogTime;

	private float speedClampMin = -.25f;
	private float speedClampMax = .25f;

	private void Start()
	{
		CanMove = true;
		// Both behaviours must exist on the animator's controller, or these assignments throw.
		Animator.GetBehaviour<BaseLayerBehaviour>().PuppetController = this;
		Animator.GetBehaviour<IdleStandBehaviour>().PuppetController = this;
	}
	private void Update()
	{
		var inputX = InputManager.ActiveDevice.Direction.X;
		var inputY = InputManager.ActiveDevice.Direction.Y;

		// Stick values within 0.01 of zero count as released. Otherwise speed grows by SpeedValue
		// per second, scaled by stick deflection.
		if (inputX > 0.01f) speedX += Time.unscaledDeltaTime * SpeedValue * inputX;
		if (inputX < -0.01f) speedX += Time.unscaledDeltaTime * SpeedValue * inputX;

		if (inputY > 0.01f) speedY += Time.unscaledDeltaTime * SpeedValue * inputY;
		if (inputY < -0.01f) speedY += Time.unscaledDeltaTime * SpeedValue * inputY;

		// When the stick is released, speed decays toward zero by SpeedValue per second and snaps
		// to 0 instead of crossing it.
		if (Mathf.Abs(inputX) < 0.01f && Mathf.Abs(speedX) > 0.01f)
		{
			if (Mathf.Abs(speedX) - SpeedValue * Time.unscaledDeltaTime < 0f)
				speedX = 0;
			else
				speedX -= Mathf.Sign(speedX) * SpeedValue * Time.unscaledDeltaTime;
		}

		if (Mathf.Abs(inputY) < 0.01f && Mathf.Abs(speedY) > 0.01f)
		{
			if (Mathf.Abs(speedY) - SpeedValue * Time.unscaledDeltaTime < 0f)
				speedY = 0;
			else
				speedY -= Mathf.Sign(speedY) * SpeedValue * Time.unscaledDeltaTime;
		}

		// increase or decrease the jog-time, which determines the weight of the last animations,
		// which allow the animator to move faster than by default.
		if (InputManager.ActiveDevice.Action1.IsPressed)
		{
			jogTime += Time.unscaledDeltaTime;
		}
		else jogTime -= Time.unscaledDeltaTime;

		// clamp jog time between the AnimationCurve's values
		jogTime = ClampToCurve(jogTime, JogWeightCurve);

		// update the speed clamp, so we're actually able to go faster.
		speedClampMin = -.75f * JogWeightCurve.Evaluate(jogTime) - .25f;
		// A jog weight of 0 keeps speed within ±0.25, and a weight of 1 widens it to ±1.0.
		speedClampMax = .75f * JogWeightCurve.Evaluate(jogTime) + .25f;
		DebugText.WriteLine("speedClampMin: " + speedClampMin);
		DebugText.WriteLine("speedClampMax: " + speedClampMax);


		
		speedX = Mathf.Clamp(speedX, speedClampMin, speedClampMax);
		speedY = Mathf.Clamp(speedY, speedClampMin, speedClampMax);

		// Tiny leftovers are snapped to zero so the animator reads idle.
		if (Mathf.Abs(speedX) < 0.01f) speedX = 0;
		if (Mathf.Abs(speedY) < 0.01f) speedY = 0;

		Animator.SetBool("Crouching", InputManager.ActiveDevice.RightTrigger.IsPressed);
		Animator.SetFloat("Right", speedX);
		Animator.SetFloat("Forward", speedY);
		Animator.SetFloat("Speed", (Mathf.Abs(speedY) + Mathf.Abs(speedX)) / 2);

		if (CanMove)
		{
			// Mathf.Sign(0) is 1, so the Speed curve must evaluate to 0 at 0 or the puppet drifts
			// while idle.
			gameObject.transform.position += gameObject.transform.forward
				* Time.unscaledDeltaTime
				* Speed.Evaluate(Mathf.Abs(speedY))
				* Mathf.Sign(speedY);

			gameObject.transform.position += gameObject.transform.right
				* Time.unscaledDeltaTime
				* Speed.Evaluate(Mathf.Abs(speedX))
				* Mathf.Sign(speedX);
		}

		Animator.SetBool("Jump", InputManager.ActiveDevice.Action2.IsPressed);

		if (InputManager.ActiveDevice.LeftTrigger.IsPressed)
		{
			// aim time increases when the player is shooting
			aimTime += Time.unscaledDeltaTime;

			// and the aim animation is active.
			Animator.SetBool("Aiming", true);
		}
		else
		{
			// aim time decreases when the player isn't shooting
			aimTime -= Time.unscaledDeltaTime;

			//and while the aim animation doesn't play
			Animator.SetBool("Aiming", false);

			if (Camera != null)
			{
				// rotate the camera instead.
				Camera.transform.RotateAround(gameObject.transform.position, Vector3.up, InputManager.ActiveDevice.RightStickX.Value * 5f);
			}
		}

		// clamp aim time between the AnimationCurve's values
		aimTime = ClampToCurve(aimTime, AimWeightCurve);

		// update layer weight
		float weight = AimWeightCurve.Evaluate(aimTime);
		// The same weight drives the Aiming layer and every aim IK solver, so they blend in step.
		Animator.SetLayerWeight(Animator.GetLayerIndex("Aiming"), weight);

		foreach (var ik in AimIKSolvers)
		{
			ik.GetIKSolver().IKPositionWeight = weight;
		}

		// Shooting only starts once the aim blend is more than halfway in.
		if (InputManager.ActiveDevice.RightBumper && weight > 0.5f)
		{
			Animator.SetBool("Shooting", true);
		}
		else
		{
			Animator.SetBool("Shooting", false);
		}
	}

	/// <summary>
	/// The curve needs at least one key, or keys[0] throws. Clamping the timer keeps it from
	/// running past the curve, so releasing the button takes effect at once.
	/// </summary>
	private float ClampToCurve(float value, AnimationCurve curve)
	{
		// get min time
		float min = curve.keys[0].time;

		// get max time
		float max = curve.keys[curve.length - 1].time;

		return Mathf.Clamp(value, min, max);
	}
}
