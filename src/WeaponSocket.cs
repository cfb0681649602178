/*
 * Holds one enemy gun and drives its left-hand and aim solvers. AttachWeapon parents the gun here
 * and arms the socket; OnDropWeapon only clears the gun and marker, after which UpdateIK lowers
 * fade each call. OnKill zeroes both solver weights at once and sets fade to 0, so the fade branch
 * never runs and OnDeactiveIK is not called.
 */
using System;
using RootMotion.FinalIK;
using UnityEngine;

/// <summary>
/// The place on an enemy's body where one kind of gun is held, with the aim and left-hand IK
/// for it. BriraroAiAnimator sets IKWeight each frame and calls UpdateIK after its own passes.
/// After the gun is dropped the IK fades out over FadeOutTime, then OnDeactiveIK is called once.
/// </summary>
public class WeaponSocket : MonoBehaviour
{
    public WeaponType WeaponType;

    public IK AimIK;

    public IK LeftHandIK;

    public float FadeOutTime = 0.25f;

    public Action OnDeactiveIK;

    private BriraroAiWeapon weapon;

    private Transform leftHandMarker;

    private float fade = 1f;

    public float IKWeight { get; set; }

    /// <summary>
    /// A null or any other weapon class counts as Pistol.
    /// </summary>
    public static WeaponType CheckWeaponType(BriraroAiWeapon weapon)
    {
        if (weapon is ShotGunBriraroAiWeapon)
        {
            return WeaponType.Shotgun;
        }
        if (weapon is MachineGunBriraroAiWeapon)
        {
            return WeaponType.Machinegun;
        }
        return WeaponType.Pistol;
    }

    public void AttachWeapon(BriraroAiWeapon wpn, Transform leftHandMarker)
    {
        weapon = wpn;
        this.leftHandMarker = leftHandMarker;
        // Fade goes back to full and the old callback is dropped, so a handler set for an earlier
        // drop never fires for this gun.
        fade = 1f;
        OnDeactiveIK = null;
        enabled = true;
        wpn.transform.SetParent(transform);
        wpn.transform.localPosition = Vector3.zero;
        wpn.transform.localRotation = Quaternion.identity;
    }

    public void OnDropWeapon(GameObject droppedWeapon)
    {
        weapon = null;
        leftHandMarker = null;
    }

    public void OnKill()
    {
        weapon = null;
        leftHandMarker = null;
        fade = 0f;
        SetWeights(0f);
        enabled = false;
    }

    public void UpdateIK()
    {
        if (weapon == null && fade > 0f)
        {
            // At FadeOutTime 0.25 and 0.05 s frames, fade falls 0.2 a call and reaches 0 after
            // five; zero or negative FadeOutTime ends it at once.
            fade = FadeOutTime > 0f ? Mathf.Max(0f, fade - Time.deltaTime / FadeOutTime) : 0f;
            if (fade <= 0f)
            {
                SetWeights(0f);
                Action deactivated = OnDeactiveIK;
                // Cleared before the call so it fires only once; the handler may set a new one.
                OnDeactiveIK = null;
                if (deactivated != null)
                {
                    deactivated();
                }
                return;
            }
        }
        if (LeftHandIK != null)
        {
            IKSolver solver = LeftHandIK.GetIKSolver();
            if (leftHandMarker != null)
            {
                solver.IKPosition = leftHandMarker.position;
            }
            solver.SetIKPositionWeight(IKWeight * fade);
            solver.Update();
        }
        if (AimIK != null)
        {
            AimIK.GetIKSolver().Update();
        }
    }

    private void SetWeights(float weight)
    {
        if (AimIK != null)
        {
            AimIK.GetIKSolver().SetIKPositionWeight(weight);
        }
        if (LeftHandIK != null)
        {
            LeftHandIK.GetIKSolver().SetIKPositionWeight(weight);
        }
    }
}
