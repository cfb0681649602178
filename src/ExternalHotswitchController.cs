/*
 * Runs a frozen-time aiming view from a fixed external camera and hands control back to the player
 * when a hotswitch fires. Start moves rendering to this camera, stops the player, hides the
 * weapon, locks look, moves the player here and subscribes to the teleport power's hotswitch
 * event. Update turns the camera from the right stick and eases the field of view. OnHotswitch
 * undoes that setup once, teleports the player to the camera and disables this object.
 */
using UnityEngine;

public class ExternalHotswitchController : MonoBehaviour
{
    public Camera Camera;

    public float MaxAngle = 45f;
    public AnimationCurve AngleX = new AnimationCurve();
    public AnimationCurve AngleZ = new AnimationCurve();
    public float RotationSpeed = 5f;

    public float DefaultFov = 90f;
    public float FocusFov = 60f;
    public float FovAcc = 2.5f;

    private float focus = 1f;
    private float focusSpeed = 0f;
    /// <summary>
    /// Set once by OnHotswitch; it keeps the handler from running twice and stops Update after the
    /// handoff.
    /// </summary>
    private bool triggered = false;

    private void Start()
    {
        CameraManager.Instance.SetCamera(Camera, false);

        PlayerController.Instance.Stop();
        HandManager.THIS.weapon.GetComponentInChildren<Renderer>().enabled = false;
		CameraLook.locked = true;

        PlayerActions.CURRENT.transform.position = transform.position;

        TeleportPower.Instance.OnHotswitch += OnHotswitch;

        PlayerActions.CURRENT.DropHostAfterHotswitch = false;
    }

    public void OnHotswitch()
    {
        if(!triggered)
        {
            TeleportPower.Instance.OnHotswitch -= OnHotswitch;

            CameraManager.Instance.SetStandardCamera();
            Camera.enabled = false;
            CameraLook.locked = false;

            PlayerController.Instance.Unstop();
            HandManager.THIS.handContainer.gameObject.SetActive(true);

            PlayerActions.CURRENT.DropHostAfterHotswitch = true;
            PlayerActions.InstantTeleport(Camera.transform);

            PlayerLookater.GetInstance().LookAtMePlayer(Camera.transform.position + Camera.transform.forward * 5f);

            gameObject.SetActive(false);

            triggered = true;
        }
    }

    private void Update()
    {
        if (!triggered)
        {
            // Time is forced to zero every frame, which is why the FOV easing below uses unscaled
            // delta time.
            TimeControl.forcedTimeScale = 0f;

            Vector3 angle = transform.localRotation.eulerAngles;
            float rotAngle = angle.y + (float)InControl.InputManager.ActiveDevice.RightStickX * RotationSpeed;
            float rotMult = 0f;
            // Euler y comes back in 0..360, so values past 180 are folded into a magnitude with a
            // negative sign; for example, 350 becomes 10 with rotMult -1. The clamp to MaxAngle
            // then limits both sides.
            if (rotAngle > 180f)
            {
                rotMult = -1f;
                rotAngle = 360f - rotAngle;
            }
            else
            {
                rotMult = 1f;
            }
            rotAngle = Mathf.Min(rotAngle, MaxAngle);
            transform.localRotation = Quaternion.Euler(AngleX.Evaluate(rotAngle), rotAngle * rotMult, AngleZ.Evaluate(rotAngle) * rotMult);

            if(HotswitchCrosshair.Instance.State == HotswitchCrosshair.HotswitchState.Active)
            {
                // Speed is reset when the zoom direction flips, so momentum from the opposite
                // direction doesn't carry over.
                if(focus == 1f)
                {
                    focusSpeed = 0f;
                }
                focus = -1f;
            }
            else
            {
                if (focus == -1f)
                {
                    focusSpeed = 0f;
                }
                focus = 1f;
            }
            focusSpeed += FovAcc * focus * Time.unscaledDeltaTime;
            float fov = CameraManager.Instance.CurrentCamera.fieldOfView;
            fov = Mathf.Clamp(fov + focusSpeed * Time.unscaledDeltaTime, FocusFov, DefaultFov);
            CameraManager.Instance.CurrentCamera.fieldOfView = fov;
        }
    }

    private void OnDestroy()
    {
        // Releases the look lock in case the object is destroyed before a hotswitch has done so.
        CameraLook.locked = false;
    }
}
