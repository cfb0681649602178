/*
 * Waits delay seconds, then applies each chosen override to one enemy's AI and animation
 * controller once, and disables itself. navPoint is applied whenever it is set, while every other
 * setting needs its flag. Writing currentNavPoint directly leaves isNavPointDefault as it was.
 */
using UnityEngine;

public class SimpleAIEnemyMindController : MonoBehaviour {

    public float delay = 0;

    public GameObject enemy;

    private SimpleAIEnemy mind;

    private SimpleAIAnimationController body;

    public Transform navPoint;
    public Transform desiredActionFocus;
    public SimpleAIAlertLevel desiredAlertLevel;
    public float WalkSpeedOverride = -10f;
    public float weaponAttackDelay = 0;
    public Transform lookAtThing;
    public float lookAtThingDuration = 1;
    public bool setActionFocus = false;
    public bool setAlertState = false;
    public bool setInstantAim = false;
    public bool setWeaponAttackDelay = false;
    public bool setWalkSpeedOverride = false;
    public bool setLookAtThing = false;




    void Start()
    {
        mind = enemy.GetComponentInChildren<SimpleAIEnemy>();
        body = enemy.GetComponentInChildren<SimpleAIAnimationController>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The delay counts down every frame, so a delay of 0 fires on the first Update.
        delay -= Time.deltaTime;
        if(delay < 0)
        {
            if(navPoint != null)
            {
                mind.currentNavPoint = navPoint;
            }
            if (setActionFocus)
            {
                mind.SetActionFocus(desiredActionFocus);
            }
            if (setAlertState)
            {
                mind.AlertLevel = desiredAlertLevel;
            }
            if (setInstantAim)
            {
                mind.AimAtActionFocusInstantly();
            }
            if (setWeaponAttackDelay)
            {
                mind.SetWeaponAttackDelay(weaponAttackDelay);
            }
            if (setWalkSpeedOverride)
            {
                mind.WalkSpeedOverride = WalkSpeedOverride;
            }
            if (setLookAtThing)
            {
                body.LookAtThing(lookAtThing, lookAtThingDuration);
            }
            // Disabling stops Update, so the overrides are applied only once.
            enabled = false;
        }
	}
}
