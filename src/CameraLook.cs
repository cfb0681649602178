/*
 * Turns look input from every InControl device into camera rotation, with one component per axis.
 * An X instance yaws its own transform, while a Y instance accumulates a clamped pitch angle and
 * writes it as a local Euler X. Start folds the saved invert setting and the global sensitivity
 * into the original* fields and then zeroes the live sensitivities. Pause.PAUSED and the static
 * locked flag stop all rotation, and the static lastFrame fields keep the movement applied in the
 * latest active frame.
 */
using UnityEngine;
using InControl;

[AddComponentMenu("SUPERHOT/Player/Camera Look")]
public class CameraLook : MonoBehaviour {
	public static float	lastFrameYmovement = 0;
    public static float lastFrameXmovement = 0;

	public static bool locked = false;

    /// <summary>
    /// Set in Awake according to axes; if several instances share an axis, the last one to wake is
    /// kept.
    /// </summary>
    public static CameraLook CameraLookX { get; private set; }
    public static CameraLook CameraLookY { get; private set; }

	public enum RotationAxes { X = 1, Y = 2 }
	public RotationAxes axes = RotationAxes.X;

	public float rotationY = 0F;

	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float originalSensitivityX = 0f;
	public float originalSensitivityY = 0f;

	public float originalGamepadSensitivityX = 0f;
	public float originalGamepadSensitivityY = 0f;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;

	public float gamepadExponentiality = 3f;
	private float minimalGamepadMovement = 0.03f;

	public float gamepadSensitivityX = 6f;
	public float gamepadSensitivityY = 6f;

	public bool DrunkMode = false;
	protected float VelocityX = 0f;
	protected float VelocityY = 0f;

	void Awake()
	{
		if(axes == RotationAxes.X)
			CameraLookX = this;
		else
			CameraLookY = this;
	}

	void Start () {
		// Make the rigid body not change rotation
		if (sensitivityX == 0 && sensitivityY != 0)
			rotationY = -transform.rotation.eulerAngles.x;

		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;

		if((bool)SaveManager.Instance.GetValue("invertMouse",false))
		{
			// Mouse inversion flips whatever sign the field has, while the gamepad value is forced
			// negative regardless of its inspector sign.
			sensitivityY *= -1;
			gamepadSensitivityY = Mathf.Abs (gamepadSensitivityY) * -1;
		}

		originalSensitivityX = sensitivityX * Settings.Instance.Sensitivity;
		originalSensitivityY = sensitivityY * Settings.Instance.Sensitivity;

		originalGamepadSensitivityX = gamepadSensitivityX * Settings.Instance.Sensitivity;
		originalGamepadSensitivityY = gamepadSensitivityY * Settings.Instance.Sensitivity;

		// With these zeroed after the copy, Update produces no rotation until the fields are given
		// nonzero values again.
		sensitivityX = 0;
		sensitivityY = 0;
		gamepadSensitivityX = 0;
		gamepadSensitivityY = 0;
	}

	/// <summary>
	/// Dead zone plus power curve for one stick axis: with minimalGamepadMovement at 0.03,
	/// magnitudes under 0.015 give 0; otherwise the magnitude is raised to gamepadExponentiality
	/// and the sign restored, so at exponent 3 an input of 0.5 gives 0.125 and -0.5 gives -0.125.
	/// </summary>
	private float GetExponentializedPadInput(float stick)
	{
		if(Mathf.Abs(stick) < minimalGamepadMovement / 2)
			return 0f;
		float exponentializedInput = Mathf.Pow (Mathf.Abs (stick), gamepadExponentiality);
		exponentializedInput *= Mathf.Sign (stick);
		return exponentializedInput;
	}

	void Update () {
		if(Pause.PAUSED || locked) return;
		if (axes == RotationAxes.X) {
			float mouseDeltaX = 0f;

			foreach(var device in InputManager.Devices)
			{
				if(device.Name == "Keyboard/Mouse")
				{
					// Mouse deltas are already per frame, so they are only multiplied by
					// sensitivity and not by frame time.
					mouseDeltaX += device.RightStickX * sensitivityX;
				}
				else
				{
					float deltaX = GetExponentializedPadInput(device.RightStickX);
					if(MainDebug.isDebugActive)
						DebugText.WriteLine("stickDeltaX: "+deltaX);
					deltaX *= gamepadSensitivityX;
					// Normalises stick turning to 60 fps: at 30 fps the factor is 2, so turn speed
					// per second stays the same; unscaled time keeps it independent of the game's
					// time scale.
					deltaX *= Time.unscaledDeltaTime * 60.0f;
					if(device.LeftBumper)
						deltaX /= 4f;
					mouseDeltaX += deltaX;
				}
			}
			if(DrunkMode)
			{
				// Each frame the velocity loses 0.99 × dt of its value, about 1.65% at 60 fps, and
				// snaps to zero below 0.1 so it cannot drift forever.
				VelocityX -= VelocityX * 0.99f * Time.unscaledDeltaTime;
				if(Mathf.Abs(VelocityX)<0.1f)
					VelocityX = 0f;

				float target_x = mouseDeltaX * Time.unscaledDeltaTime * 5f;
				// New input replaces the velocity only when it points the other way or is larger
				// in the same direction; with VelocityX at 2 and a target of 0.5 the velocity
				// stays 2 and keeps decaying, and zero input leaves it untouched.
				if (target_x > 0f)
				{
					if (VelocityX < 0f || VelocityX < target_x)
						VelocityX = target_x;
				}
				else if (target_x < 0f)
				{
					if (VelocityX > 0f || VelocityX > target_x)
						VelocityX = target_x;
				}
				transform.Rotate(0f, VelocityX, 0f);
				// Stores the rotation actually applied, so in DrunkMode this is the velocity
				// rather than the summed input.
				lastFrameXmovement = VelocityX;
			}
			else
			{				
				transform.Rotate(0f, mouseDeltaX, 0f);
				lastFrameXmovement = mouseDeltaX;
			}
		} else {
			float mouseDeltaY = 0f;

			foreach(var device in InputManager.Devices)
			{
				if(device.Name == "Keyboard/Mouse")
				{
					mouseDeltaY += device.RightStickY * sensitivityY;
				}
				else
				{
					float deltaY = GetExponentializedPadInput(device.RightStickY);
					if(MainDebug.isDebugActive)
						DebugText.WriteLine("stickDeltaY: "+deltaY);
					deltaY *= gamepadSensitivityY;
					deltaY *= Time.unscaledDeltaTime * 60.0f;
					if(device.LeftBumper)
						deltaY /= 4f;
					mouseDeltaY += deltaY;
				}
			}

			if(DrunkMode)
			{
				VelocityY -= VelocityY * 0.99f * Time.unscaledDeltaTime;
				if(Mathf.Abs(VelocityY)<0.1f)
					VelocityY = 0f;

				float target_y = mouseDeltaY * Time.unscaledDeltaTime * 5f;
				if (target_y > 0f)
				{
					if (VelocityY < 0f || VelocityY < target_y)
						VelocityY = target_y;
				}
				else if (target_y < 0f)
				{
					if (VelocityY > 0f || VelocityY > target_y)
						VelocityY = target_y;
				}
				rotationY += VelocityY;
			}
			else
			{				
				rotationY += mouseDeltaY;
			}

			// Pitch is limited to minimumY..maximumY, -60 to 60 by default, so input past the
			// range is dropped rather than stored.
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

			// Pitch is negated because a positive Euler X tilts a Unity camera down; the local Y
			// is kept and Z is zeroed to remove roll.
			transform.localEulerAngles = new Vector3 (-rotationY, transform.localEulerAngles.y, 0);
			// Unlike the X branch, this stores the summed input even in DrunkMode, not VelocityY.
			lastFrameYmovement = mouseDeltaY;
		}
	}
}
