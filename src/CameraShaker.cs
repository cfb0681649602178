/*
 * Shakes the camera rig this component sits on, using HOTween tweens that ease back to the rest
 * pose captured in Start. The static methods reach the instance through THIS, so Start must have
 * run before any shake is requested. Shake and ShakeDirectionalTimeDependent kill the previous
 * T1/T2 tweens before starting new ones, so their shakes don't stack. KatanaShake replays a
 * prebuilt three-step rotation sequence.
 */
using UnityEngine;
using Holoville.HOTween;

public class CameraShaker : MonoBehaviour
{
    private static CameraShaker THIS;

    /// <summary>
    /// Rest position captured in Start; shakes ease back to it.
    /// </summary>
    private static Vector3 initialCameraLocalPosition;
    private Transform cameras;

    /// <summary>
    /// T1 tweens position and T2 tweens rotation; they are static so the next shake can kill them.
    /// </summary>
    public static Tweener T1, T2;

    static Sequence katanaShake;

    // Use this for initialization
    void Start()
    {
        cameras = this.transform;
        initialCameraLocalPosition = cameras.localPosition;
        THIS = this;
        
        float x = 1f;
        float y = 1f;

        // AutoKill(false) keeps the finished sequence alive so KatanaShake can Restart it; being
        // time-scale independent, it runs at normal speed whatever Time.timeScale is.
        katanaShake = new Sequence(new SequenceParms().AutoKill(false).UpdateType(UpdateType.TimeScaleIndependentUpdate));

        katanaShake.Append(HOTween.To(THIS.cameras, 0.3f, new TweenParms().Prop("localRotation", Quaternion.Euler(-4 * x, 7 * x, 0)).Ease(EaseType.EaseInOutQuad)));
        katanaShake.Append(HOTween.To(THIS.cameras, 0.2f, new TweenParms().Prop("localRotation", Quaternion.Euler(5 * y, -9 * y, 0)).Ease(EaseType.EaseOutSine)));
        katanaShake.Append(HOTween.To(THIS.cameras, 0.1f, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.Linear)));
    }

    public static void Shake(float power = 1)
    {
        // With localCam at 0 the random offset is always zero, so the position snaps straight to
        // rest.
        float localCam = 0f;

        THIS.cameras.localPosition =
        new Vector3(initialCameraLocalPosition.x + UnityEngine.Random.Range(-localCam, localCam),
        initialCameraLocalPosition.y + UnityEngine.Random.Range(-localCam, localCam),
        initialCameraLocalPosition.z);

        float rotate = 5f;

        // power scales the random rotation range: power 2 gives up to ±10 degrees on each axis.
        rotate *= power;

        THIS.cameras.localRotation = Quaternion.Euler(
                UnityEngine.Random.Range(-rotate, rotate),
                UnityEngine.Random.Range(-rotate, rotate),
                UnityEngine.Random.Range(-rotate, rotate));

        if (T1 != null)
        {
            T1.Kill();
        }

        T1 = HOTween.To(THIS.cameras, 0.5f, new TweenParms().Prop("localPosition", initialCameraLocalPosition).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutElastic).AutoKill(true));

        if (T2 != null)
        {
            T2.Kill();
        }

        T2 = HOTween.To(THIS.cameras, 0.5f, new TweenParms().Prop("localRotation", Quaternion.Euler(0, 0, 0)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutElastic).AutoKill(true));
    }

    /// <summary>
    /// Offsets the camera by direction * power and eases back over 1 s with EaseOutBack on scaled
    /// time, unlike Shake. T2 is killed without being replaced, so a running rotation tween stops
    /// where it is.
    /// </summary>
    public static void ShakeDirectionalTimeDependent(Vector3 direction, float time = 1f, float power = 1f)
    {
        THIS.cameras.localPosition = new Vector3(initialCameraLocalPosition.x + direction.x * power, initialCameraLocalPosition.y + direction.y * power, initialCameraLocalPosition.z + direction.z * power);
        
        if (T1 != null)
        {
            T1.Kill();
        }


        T1 = HOTween.To(THIS.cameras, 1f, new TweenParms().Prop("localPosition", initialCameraLocalPosition).UpdateType(UpdateType.Update).Ease(EaseType.EaseOutBack).AutoKill(true));

        if (T2 != null)
        {
            T2.Kill();
        }
    }

    public static void KatanaShake()
    {
        katanaShake.Restart();
    }
}
