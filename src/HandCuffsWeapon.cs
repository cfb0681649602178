using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Melee weapon that cannot be thrown. It can only use interactive objects that allow being
/// operated while handcuffed.
/// </summary>
public class HandCuffsWeapon : MeleeWeapon {

    /// <summary>
    /// Distance for weapon picking
    /// </summary>
    public float pickupDistance = 1.0f;

    /// <summary>
    /// x and y are passed to TimeControl as its two arguments when an attack hits nothing.
    /// </summary>
    public Vector2 failedAttackTimeShiftDurationAmount;

    /// <summary>
    /// Information about last ray-casting 
    /// </summary>
    private ObjectInFrontOfPlayerType objectInFront = ObjectInFrontOfPlayerType.None;

    private void Start()
    {
        TextManager.DisplayQuick("HANDCUFFED", 0.4f);
    }
    
    void Update () 
    {
        Crosshair2D.Instance.SetCrosshairType(CrosshairType.None);
		// Trial cast every frame: it focuses a usable object without activating it, and the
		// crosshair depends on the result.
		AttackWithRayCast(CameraManager.Instance.GetCrosshairRay(),true);
        //Checking action is allowed
        if (objectInFront==ObjectInFrontOfPlayerType.InteractiveObject)		
			Crosshair2D.Instance.SetCrosshairType(CrosshairType.Hand);
        else
            Crosshair2D.Instance.SetCrosshairType(CrosshairType.None);
	}
    
    /// <summary>
    /// Standard attack (set by click by default)
    /// </summary>
    /// <param name="ray">source ray. Must be same to ray, which was previously used in inspector-mode</param>
    /// <param name="mask">mask passed on to the base attack</param>
    public override void Attack(Ray ray, LayerMask mask)
    {
        if (isWeaponReady())
        {
            TextManager.DisplayQuick("CUFFED ATTACK",0.4f);
            
            base.Attack(ray, mask);
            AttackWithRayCast(ray, false);
        }
    }

    /// <summary>
    /// Attacks using first object in raycast-hits list (if object in world-space) or throws gun back.
    /// </summary>
    /// <param name="ray">a ray to do the cast.</param>
    /// <param name="trialCheck">true - only check and focus objects, false - activate them</param>
    private void AttackWithRayCast(Ray ray, bool trialCheck)
    {
        int i = 0;

        // The cast reaches the longer of the two ranges, but only hits closer than
        // attackingPlaneRange are considered.
        RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Max(pickupDistance, attackingPlaneRange));

        // RaycastAll returns hits in no set order, so they are sorted nearest first and the
        // closest usable object wins.
        Array.Sort(hits, (h1, h2) => h1.distance.CompareTo(h2.distance));

        for (i = 0; i < hits.Length; ++i)
        {
            if (hits[i].distance < attackingPlaneRange)
            {
                objectInFront = AttackGameObject(hits[i].collider.gameObject, trialCheck);

                if (objectInFront == ObjectInFrontOfPlayerType.InteractiveObject)
                {
                    if (!trialCheck)
                    {
                        TimeControl.GetNewSimplifiedTimeShifter(attackTimeShiftDurationAmount.x, attackTimeShiftDurationAmount.y);
                    }
                    
                    return;
                }
            }
        }

        Debug.Log("hits: " + hits.Length);
        objectInFront = ObjectInFrontOfPlayerType.None;

        if (!trialCheck)
        {
            TimeControl.GetNewSimplifiedTimeShifter(failedAttackTimeShiftDurationAmount.x, failedAttackTimeShiftDurationAmount.y);
        }
    }

    /// <summary>
    /// Throw of gun for player is forbidden
    /// </summary>
    public override void Throw()
    {
        
    }
    /// <summary>
    /// A forced throw removes the handcuffs outright rather than dropping them in the level.
    /// </summary>
    public override void ThrowForced()
    {
        Destroy(gameObject);
        HandManager.THIS.RemoveWeapon(true, false);
    }
    /// <summary>
    /// Selector of current action with object. 
    /// </summary>
    /// <param name="g">GameObject to interact</param>
    /// <param name="trialCheck">false - if we need to activate, true - to check current state.</param>
    /// <returns>
    /// InteractiveObject if a usable interactive object was focused or activated, Null otherwise.
    /// </returns>
    private ObjectInFrontOfPlayerType AttackGameObject(GameObject g, bool trialCheck)
    {
        // Returns InteractiveObject for an enabled, unused object that allows handcuffed use, and
        // Null for anything else. The caller keeps searching while the result is Null.
        if (g.GetComponent<InteractiveObject>() != null && g.GetComponent<InteractiveObject>().enabled && !g.GetComponent<InteractiveObject>().Used && g.GetComponent<InteractiveObject>().CanBeUsedHandCuffed)
        {
            if (trialCheck)
            {
                g.GetComponent<InteractiveObject>().SetFocus(true);
            }
            else
            {
                g.GetComponent<InteractiveObject>().Activate();
            }

            return ObjectInFrontOfPlayerType.InteractiveObject;
        }

        return ObjectInFrontOfPlayerType.Null;
    }
}
