/*
 * Runs one enemy's AI each frame: it picks a weapon at start, derives a behaviour type from that
 * weapon, and then steers a NavMeshAgent and aims the hand toward its action focus. The component
 * set up in the scene only hands itself to the "Mind" child and removes itself, so the copy on the
 * Mind child does the real work. Update decides between stun handling, off-mesh traversal and one
 * of three behaviours (civilian, gunman, melee), each gated by the alert level. All movement goes
 * through SetAgentDestination, and all aiming goes through Aim, which moves aimTargetReal and
 * turns the hand. Weapons are swapped with GiveWeapon, and their presence or type feeds back into
 * the next frame's behaviour choice.
 */
using System;
using UnityEngine;

[Serializable]
public class SimpleAIEnemy : MonoBehaviour
{
    /// <summary>
    /// Shared by every enemy: Kill increments it and shows it on screen, and the spawner's Start
    /// resets it to zero.
    /// </summary>
    public static int TOTALKILLS = 0;
    public SimpleAIEnemyTypeSelection EnemyTypeSelector;

	public SimpleAIAlertLevel AlertLevel;

	public SimpleAIBehaviourType BehaviourType;
    public SimpleAIMeleeBehaviourType MeleeBehaviourType;
    public SimpleAISpecialMoveStatus SpecialMoveStatus;

    public SimpleAIOffMeshStatus offmeshStatus;
	public SimpleAIOffMeshLink offmeshLink;
	private NavMeshAgent agent;
    private NavMeshObstacle obstacle;

    public Transform aimTarget;
	public Transform aimTargetReal;
	public GameObject mesh;
	public GameObject hand;
	public GameObject weaponContainer;
    public Material standardMaterial;
	public Material stunnedMaterial;

	public SimpleAIWeapon weapon;
    public GameObject PistolWeaponPrefab;
    public GameObject MachineGunWeaponPrefab;
    public GameObject ShotGunWeaponPrefab;
    public GameObject meleeWeaponPrefab;
    public Transform currentNavPoint;
    public Transform ActionFocus;
    [Range(0, 100)]
    public int PredictiveChance = 0;
    /// <summary>
    /// Rolled once in Start and again after every weapon attack, so one roll covers all aiming up
    /// to the next shot.
    /// </summary>
    bool doPredictiveAimOnNextAttack = false;
    /// <summary>
    /// Focus position from the previous Aim call; Aim subtracts it from the current position to get
    /// the target's movement per frame.
    /// </summary>
    Vector3 lastFrameTargetPosition;
    public GameObject gunPickupToGrab;
    public bool StaysInOnePlace = false;
    public LayerMask eyesightLayerMask;


    public float stunTime = 1.0f;
	private float stunTimer = 0f;
	private Vector3 stunDirection;

    /// <summary>
    /// Only values above -1 take effect, and they replace whatever speed was set earlier in the
    /// same frame.
    /// </summary>
    public float WalkSpeedOverride = -10f;

    public float AimSpeed = 5.0f;

    [Range(0, 180)]
    public float CloseEnoughAngle = 5f;

    public float sightDistance = 30;

    /// <summary>
    /// False on the component placed in the scene and true on the copy added to the Mind child;
    /// Start branches on it.
    /// </summary>
    private bool movedToMind = false;

    public bool IsDead = false;

    public bool canClimb = true;

    public bool canFall = true;

    [HideInInspector] public Vector3 stunImpact;

	bool debugAware = false;

    /// <summary>
    /// Stays true until NavpointNavigationBehaviour picks a nav point itself; while true, a gunman
    /// who has lost sight keeps patrolling nav points instead of running to the focus.
    /// </summary>
    bool isNavPointDefault = true;

    private void Awake()
	{

	}

	void Start()
	{
        // The scene-placed instance adds a SimpleAIEnemy to the "Mind" child, passing itself,
        // marks that copy as moved, and destroys itself at once, so only the Mind copy ever
        // reaches the else branch.
        if (!movedToMind)
        {
            var newComponent = gameObject.transform.FindChild("Mind").gameObject.AddComponent<SimpleAIEnemy>(this);
            newComponent.movedToMind = true;
            DestroyImmediate(this);
        }
        else
        {
            agent = gameObject.GetComponent<NavMeshAgent>();
            SetActionFocus(ActionFocus);
            if (gunPickupToGrab == null)
            {
                // A pickup assigned in advance keeps the melee type set in the inspector;
                // otherwise the melee AI decides on its first aware frame.
                MeleeBehaviourType = SimpleAIMeleeBehaviourType.Undetermined;
            }
            SetupEnemyType();
            SimpleAIEnemyManager.RegisterEnemySpawn(this);
            RerollPredictiveAimChance();
        }
        

    }
    /// <summary>
    /// The random options first resolve to one concrete type, and then that type selects the
    /// prefab; for example, RandomGunman becomes one of the three gunman types, and so it never
    /// becomes Melee or Civilian.
    /// </summary>
    void SetupEnemyType()
    {
        if (EnemyTypeSelector == SimpleAIEnemyTypeSelection.RandomAny)
        {
            SimpleAIEnemyTypeSelection[] list = { SimpleAIEnemyTypeSelection.Civilian, SimpleAIEnemyTypeSelection.GunmanMachinegun, SimpleAIEnemyTypeSelection.GunmanShotgun, SimpleAIEnemyTypeSelection.GunmanPistol, SimpleAIEnemyTypeSelection.Melee };
            EnemyTypeSelector = list[UnityEngine.Random.Range(0, list.Length)];
        }
        if (EnemyTypeSelector == SimpleAIEnemyTypeSelection.RandomGunmanMelee)
        {
            SimpleAIEnemyTypeSelection[] list = { SimpleAIEnemyTypeSelection.GunmanMachinegun, SimpleAIEnemyTypeSelection.GunmanShotgun, SimpleAIEnemyTypeSelection.GunmanPistol, SimpleAIEnemyTypeSelection.Melee };
            EnemyTypeSelector = list[UnityEngine.Random.Range(0, list.Length)];
        }
        if (EnemyTypeSelector == SimpleAIEnemyTypeSelection.RandomGunman)
        {
            SimpleAIEnemyTypeSelection[] list = { SimpleAIEnemyTypeSelection.GunmanMachinegun, SimpleAIEnemyTypeSelection.GunmanShotgun, SimpleAIEnemyTypeSelection.GunmanPistol };
            EnemyTypeSelector = list[UnityEngine.Random.Range(0, list.Length)];
        }
        if (EnemyTypeSelector == SimpleAIEnemyTypeSelection.Civilian)
        {
            GiveWeapon(null);
        } else if(EnemyTypeSelector == SimpleAIEnemyTypeSelection.GunmanPistol)
        {
            GiveWeapon(PistolWeaponPrefab);
        }
        else if (EnemyTypeSelector == SimpleAIEnemyTypeSelection.GunmanShotgun)
        {
            GiveWeapon(ShotGunWeaponPrefab);
        }
        else if (EnemyTypeSelector == SimpleAIEnemyTypeSelection.GunmanMachinegun)
        {
            GiveWeapon(MachineGunWeaponPrefab);
        }
        else if (EnemyTypeSelector == SimpleAIEnemyTypeSelection.Melee)
        {
            GiveWeapon(meleeWeaponPrefab);
        }
    }
    /// <summary>
    /// Called every frame, so picking up, dropping or losing a weapon changes the behaviour on the
    /// next Update: no weapon gives Civilian, a melee weapon gives Melee, and anything else gives
    /// Gunman.
    /// </summary>
    SimpleAIBehaviourType DetermineBehaviourType()
    {
        if (weapon == null)
        {
            BehaviourType = SimpleAIBehaviourType.Civilian;
        }else if (weapon is SimpleAIWeaponMelee)
        {
            BehaviourType = SimpleAIBehaviourType.Melee;
        }
        else
        {
            BehaviourType = SimpleAIBehaviourType.Gunman;
        }
        return BehaviourType;
    }

	void Update()
	{
        if (IsDead)
            return;

		if (Input.GetKeyDown(KeyCode.V))
			debugAware = !debugAware;

        // Runs before any speed or behaviour choice, so every decision below sees the current
        // weapon.
        DetermineBehaviourType();


        // The timer keeps falling below zero after a stun ends; IsStunned only checks whether it
        // is positive.
        stunTimer -= Time.deltaTime;

        if (BehaviourType == SimpleAIBehaviourType.Melee)
        {
            if(!IsStunned())
                agent.speed = 10;
            else
                agent.speed = 6.5f;
        }


            // Runs before the behaviour branch so that a frame spent on an off-mesh link skips
            // behaviour logic and keeps the link's traverse speed.
            UpdateOffmesh();
        if (IsStunned() == false)
        {
            if (offmeshStatus != SimpleAIOffMeshStatus.OffMesh)
            {
                // Runs on every unstunned frame, re-enabling the hand and agent and restoring the
                // normal material even when no stun has happened.
                SetUnstunned();
                if (BehaviourType == SimpleAIBehaviourType.Civilian)
                    ActionCivilianBehaviour();
                else if (BehaviourType == SimpleAIBehaviourType.Gunman)
                    ActionGunmanBehaviour();
                else if (BehaviourType == SimpleAIBehaviourType.Melee)
                    ActionMeleeBehaviour();
            }
            else
            {
                //currently traversing an offmesh link, triggered using agent component
            }

        }
        else
        {
            ActionStunned();
        }

        if (currentNavPoint != null)
            Debug.DrawRay(transform.position, transform.position - currentNavPoint.position, Color.blue);
	}

    /// <summary>
    /// While the agent is on a link, speed comes from the link's SimpleAIOffMeshLink if it has one;
    /// links without it keep the current speed.
    /// </summary>
    void UpdateOffmesh()
    {
        if (agent.isOnOffMeshLink)
        {
            offmeshStatus = SimpleAIOffMeshStatus.OffMesh;
            var offmeshLink = agent.currentOffMeshLinkData.offMeshLink.gameObject.GetComponent<SimpleAIOffMeshLink>();
            if (offmeshLink != null)
            {
                agent.speed = offmeshLink.TraverseSpeedOverride;
            }
        }
        else
        {
            offmeshStatus = SimpleAIOffMeshStatus.OnMesh;
        }
    }

	/// <summary>
	/// Speed is zero, so the destination 3 units along the stun direction only matters if
	/// WalkSpeedOverride replaces that speed inside SetAgentDestination.
	/// </summary>
	void ActionStunned()
	{
		Aim(ActionFocus);
		agent.speed = 0f;
		SetAgentDestination(transform.position + stunDirection.normalized * 3.0f);
	}

	void ActionCivilianBehaviour()
	{
		if (AlertLevel == SimpleAIAlertLevel.Aware)
        {
            Aim(ActionFocus);
			agent.speed = 1f;
			NavpointNavigationBehaviour();
		}
		else
		{
			RandomPatrolBehaviour();
		}
	}

    void ActionMeleeBehaviour()
    {
        if (AlertLevel == SimpleAIAlertLevel.Aware)
        {

            // Decided once per engagement: head for the nearest usable pickup only if it is closer
            // than the focus. For example, with the focus 10 units away and a gun 4 units away,
            // the enemy grabs the gun; with no pickups at all, it runs at the focus.
            if(MeleeBehaviourType == SimpleAIMeleeBehaviourType.Undetermined)
            {
                gunPickupToGrab = null;
                var nearestTransform = GetNearestGunPickup();
                if (nearestTransform != null)
                {
                    if((ActionFocus.position - transform.position).magnitude > (nearestTransform.transform.position - transform.position).magnitude)
                    {
                        gunPickupToGrab = nearestTransform.gameObject;
                        MeleeBehaviourType = SimpleAIMeleeBehaviourType.GrabWeapon;
                    }
                    else //player closer than nearest gun
                    {
                        MeleeBehaviourType = SimpleAIMeleeBehaviourType.RunToPlayer;
                    }
                }
                else
                {
                    MeleeBehaviourType = SimpleAIMeleeBehaviourType.RunToPlayer;
                }
            }

            if(MeleeBehaviourType == SimpleAIMeleeBehaviourType.RunToPlayer)
            {
                Aim(ActionFocus);
                SetAgentDestination(ActionFocus.position);
            }else if(MeleeBehaviourType == SimpleAIMeleeBehaviourType.GrabWeapon)
            {
                if(gunPickupToGrab != null)
                {
                    Aim(gunPickupToGrab.transform);
                    SetAgentDestination(gunPickupToGrab.transform.position);
                    // The grab counts when the pickup is within 1 unit of the weapon container,
                    // not of the body.
                    if ((weaponContainer.transform.position - gunPickupToGrab.transform.position).magnitude < 1f)
                    {
                        GiveWeapon(gunPickupToGrab.GetComponent<GunPickup>().enemyGunPrefab);
                        Destroy(gunPickupToGrab);
                        // Resetting lets the next aware frame choose again, and
                        // DetermineBehaviourType will switch to Gunman if the new weapon is not a
                        // melee weapon.
                        MeleeBehaviourType = SimpleAIMeleeBehaviourType.Undetermined;
                    }
                }
                else
                {
                    // The pickup vanished before it was reached, for example because another enemy
                    // took it.
                    MeleeBehaviourType = SimpleAIMeleeBehaviourType.RunToPlayer;
                }
            }
        }
        else
        {

            RandomPatrolBehaviour();
        }
    }

	void ActionGunmanBehaviour()
	{
		if (AlertLevel == SimpleAIAlertLevel.Aware)
		{
            // While Dashing, the dash replaces all other movement and attacks until it finishes.
            if(SpecialMoveStatus == SimpleAISpecialMoveStatus.Dashing)
            {
                ActionDash();
            }
            else if (CanSeeCurrentActionFocus())
            {
                Aim(ActionFocus);
                Attack();
                // While it can see the focus, the enemy walks slowly between nav points and
                // shoots; once sight is lost, it moves at 6 either along nav points or straight at
                // the focus.
                agent.speed = 2f;
                NavpointNavigationBehaviour();

            }
            else
            {
                agent.speed = 6f;

                if (isNavPointDefault)
                {
                    NavpointNavigationBehaviour();
                }
                else
                {

                    SetAgentDestination(ActionFocus.position);


                }
            }
            

		}else if(AlertLevel == SimpleAIAlertLevel.Unaware)
		{
			RandomPatrolBehaviour();
		}
	}

    void StartDash()
    {
        
    }
    void ActionDash()
    {
        agent.enabled = false;
        agent.SetDestination(currentNavPoint.position);
        var dir = (transform.position - currentNavPoint.position).normalized;

        float speed = 10f;
        transform.position = transform.position + dir * speed;

        if(ReachedPosition(currentNavPoint.position))
        {
            SpecialMoveStatus = SimpleAISpecialMoveStatus.Normal;
            agent.enabled = true;
        }
    }
    /// <summary>
    /// Arrival means being within 0.2 units.
    /// </summary>
    bool ReachedPosition(Vector3 pos)
    {
        return Vector3.Distance(transform.position, pos) < 0.2f;
    }

    /// <summary>
    /// With no nav point, it picks any random point. On arrival, it picks a random point within 20
    /// units, unless StaysInOnePlace holds it at the current one. Either pick clears
    /// isNavPointDefault.
    /// </summary>
    void NavpointNavigationBehaviour()
    {
        if (currentNavPoint == null)
        {
            currentNavPoint = SimpleAINavpoints.GetRandomNavPoint();
            isNavPointDefault = false;
        }
        if (currentNavPoint != null && ReachedPosition(currentNavPoint.position) && !StaysInOnePlace)
        {
            currentNavPoint = SimpleAINavpoints.GetRandomNavPointInDistance(transform.position, 20f);
            isNavPointDefault = false;
        }
        if(currentNavPoint != null)
            SetAgentDestination(currentNavPoint.position);
    }

    /// <summary>
    /// Spotting the focus only raises AlertLevel; the aware behaviour starts on the next frame.
    /// </summary>
    public void RandomPatrolBehaviour()
	{
		if (CanSeeCurrentActionFocus() == false)
		{
			agent.speed = 2f;
            NavpointNavigationBehaviour();
		}
		else
		{
			AlertLevel = SimpleAIAlertLevel.Aware;
		}
	}

	/// <summary>
	/// The ray starts 1.5 units out from the hand toward the target and reaches sightDistance on
	/// eyesightLayerMask. It counts as sight only if the first collider hit has the target's own
	/// transform, so a collider on a child or parent of the target reads as blocked. A miss leaves
	/// hit.collider null and returns false.
	/// </summary>
	public bool CanSeeTarget(Transform target)
	{
		Vector3 dir = (target.position - hand.transform.position);
		dir.Normalize();
		Ray ray = new Ray(hand.transform.position + dir * 1.5f, dir);
		Debug.DrawRay(ray.origin, ray.direction * sightDistance, Color.magenta);
		RaycastHit hit;
		Physics.Raycast(ray, out hit, sightDistance,eyesightLayerMask);

		if (hit.collider != null &&hit.collider.transform.GetInstanceID() == target.GetInstanceID())
		{
			return true;	
		}
		return false;
		
	}
	public bool CanSeeCurrentActionFocus()
	{
		return CanSeeTarget(ActionFocus);
	}


	/// <summary>
	/// A null focus falls back to the "Hitbox" child of the object tagged "Player".
	/// </summary>
	public void SetActionFocus(Transform newActionFocus)
	{
        if(newActionFocus == null)
        {
            newActionFocus = GameObject.FindWithTag("Player").transform.FindChild("Hitbox");
        }
		ActionFocus = newActionFocus;
	}

    public void SetWeaponAttackDelay(float delay)
    {
        if(weapon!= null)
            weapon.CurrentAttackDelay = delay;
    }

    /// <summary>
    /// Like Aim but without prediction: the huge factors make the lerp and rotation reach the focus
    /// in one call.
    /// </summary>
    public void AimAtActionFocusInstantly()
    {
        Transform target = ActionFocus;
        aimTarget.parent = null;
        if (target != null)
        {
            aimTargetReal.transform.position = target.position;

            lastFrameTargetPosition = target.position;

            aimTarget.position = Vector3.Lerp(aimTarget.position, aimTargetReal.position, 100000 * Time.deltaTime);
            Vector3 dir = (aimTargetReal.position - hand.transform.position).normalized;
            Vector3 direction = Vector3.RotateTowards(hand.transform.forward, dir, 10000000f, 0);
            hand.transform.rotation = Quaternion.LookRotation(direction);
        }
    }

    /// <summary>
    /// Prediction is used only when this attack's roll passed and a weapon exists. aimTarget snaps
    /// to aimTargetReal, since Lerp clamps its factor to 1, while the hand turns gradually.
    /// </summary>
    public void Aim(Transform target)
	{
		aimTarget.parent = null;
		if (target != null)
		{
            if(doPredictiveAimOnNextAttack && weapon != null)
            {
                aimTargetReal.transform.position = GetTargetPredictedPosition(target.position, target.position - lastFrameTargetPosition, transform.position, weapon.projectileSpeed);
            }
            else
            {
                aimTargetReal.transform.position = target.position;
            }

            lastFrameTargetPosition = target.position;

            aimTarget.position = Vector3.Lerp(aimTarget.position, aimTargetReal.position, 1000000 * Time.deltaTime);
			Vector3 dir = (aimTargetReal.position - hand.transform.position).normalized;
            // AimSpeed is in degrees per second; for example, 5 turns the hand at most 5 degrees
            // per second, about 0.083 degrees in a 60 fps frame.
            float f = Mathf.Deg2Rad * AimSpeed * Time.deltaTime;
            Vector3 direction = Vector3.RotateTowards(hand.transform.forward, dir, f, 0);
            Debug.DrawRay(transform.position, direction * 4, Color.blue);
			hand.transform.rotation = Quaternion.LookRotation(direction);

		}
	}

	/// <summary>
	/// Fires only when the focus is visible, the enemy is alive and not stunned, and the hand
	/// points within CloseEnoughAngle of the aim point. Each shot rerolls the prediction chance.
	/// </summary>
	public void Attack()
	{
		if (CanSeeCurrentActionFocus() && !IsDead && !IsStunned())
		{
			Vector3 dir = (aimTargetReal.position - hand.transform.position).normalized;
			if (Vector3.Angle(hand.transform.forward, dir) < CloseEnoughAngle)
			{
                
				if (weapon != null)
                {
                    

                    weapon.Attack();
                    RerollPredictiveAimChance();
                    
                }
			}
		}
	}

    void RerollPredictiveAimChance()
    {
        doPredictiveAimOnNextAttack = UnityEngine.Random.Range(0, 100) <= PredictiveChance;
    }

    Vector3 GetTargetPredictedPosition(Vector3 targetPosition, Vector3 targetVelocity, Vector3 shootingPosition, float bulletSpeed)
    {
        if (doPredictiveAimOnNextAttack)
        {
            // Travel time is distance divided by bullet speed, and the per-frame movement is
            // scaled by 60. For example, distance 20 and speed 40 give 0.5, so a target moving 0.1
            // per frame is led by 0.1 * 60 * 0.5 = 3 units.
            float predictedDistance = (targetPosition - shootingPosition).magnitude / bulletSpeed;
            Vector3 predictedPosition = targetPosition + targetVelocity * 60 * predictedDistance;
            return predictedPosition;
        }
        else
        {
            return targetPosition;
        }
        
    }

	/// <summary>
	/// A stun always makes the enemy aware and clears its melee decision, hides the hand, and
	/// starts the timer that IsStunned and GetStunProgress read.
	/// </summary>
	public void Stun(Vector3 direction)
	{
		if (agent.enabled)
		{
			agent.Stop();
		}
        MeleeBehaviourType = SimpleAIMeleeBehaviourType.Undetermined;
		AlertLevel = SimpleAIAlertLevel.Aware;
		stunTimer = stunTime;
        stunDirection = direction;
		hand.SetActive(false);
		agent.speed = 5f;
		mesh.GetComponent<Renderer>().material = stunnedMaterial;
	}
	void SetUnstunned()
	{
        if (IsDead)
            return;

		hand.SetActive(true);
		agent.enabled = true;
		agent.Resume();
		mesh.GetComponent<Renderer>().material = standardMaterial;
	}

    /// <summary>
    /// Scans every child of the pickups folder and skips those whose GunPickup has no
    /// enemyGunPrefab. Any pickup 1999 units away or farther is never returned, and null means
    /// nothing qualifies.
    /// </summary>
    Transform GetNearestGunPickup()
    {
        Transform result = null;
        Vector3 selfPosition = transform.position;
        Transform pickupsFolder = Folders.Pickups;
        float minDistance = 1999;
        for(int i = 0; i < pickupsFolder.childCount; i++)
        {
            var pickup = pickupsFolder.GetChild(i);
            if (pickup.gameObject.GetComponent<GunPickup>().enemyGunPrefab == null)
                continue;
            float dist = (pickup.position - selfPosition).magnitude;
            if(dist < minDistance)
            {
                minDistance = dist;
                result = pickup;
            }
        }
        return result;

    }

	void OnCollisionEnter(Collision col)
	{

	}

    void SetAgentDestination(Vector3 p)
    {
        // The default of -10 leaves speed untouched.
        if(WalkSpeedOverride > -1)
        {
            agent.speed = WalkSpeedOverride;
        }

        // Destinations are ignored while the agent is disabled, for example after death.
        if (agent.enabled)
        {

            agent.SetDestination(GetNearestPointOnNavMesh(p));
        }

    }
    /// <summary>
    /// Returns the point unchanged, so destinations are passed to the agent as given.
    /// </summary>
    Vector3 GetNearestPointOnNavMesh(Vector3 p)
    {
        return p;
    }

    /// <summary>
    /// Even a melee weapon is dropped and replaced, so an armed enemy always ends up holding the
    /// melee prefab.
    /// </summary>
    public void DropWeapon()
    {
        if (weapon != null)
        {
            weapon.Drop();
            RemoveWeapon();
			GiveWeapon (meleeWeaponPrefab);
        }
    }

	public bool IsStunned()
	{
		return stunTimer > 0;
	}

	/// <summary>
	/// For example, stunTime 1 and 0.25 seconds left give 0.25; after the stun, the negative timer
	/// clamps to 0.
	/// </summary>
	public float GetStunProgress()
	{
		return Mathf.Clamp(stunTimer / stunTime, 0, 1);
	}

	public void RemoveWeapon()
	{
		if (weapon != null)
			Destroy(weapon.gameObject);
	}

	/// <summary>
	/// Any current weapon is destroyed first, so a null prefab leaves the enemy unarmed and
	/// therefore Civilian. The new weapon is parented at the container's origin and told its owner.
	/// </summary>
	public void GiveWeapon(GameObject prefab)
	{
        RemoveWeapon();
        if (prefab != null)
        {
            GameObject weaponObject = Instantiate(prefab);
            weaponObject.transform.parent = weaponContainer.transform;
            weaponObject.transform.localPosition = Vector3.zero;
            weaponObject.transform.localRotation = Quaternion.identity;
            weapon = weaponObject.GetComponent<SimpleAIWeapon>();
            weapon.owner = this;
        }
    }

	/// <summary>
	/// It unregisters before IsDead is set and drops the weapon after disabling the agent. Update
	/// stops on the next frame, and the whole parent object is removed after 2 seconds.
	/// </summary>
	public void Kill()
	{

        TOTALKILLS++;

        TextManager.DisplayQuick(" " + TOTALKILLS + " ", 0.4f);

        SimpleAIEnemyManager.RegisterEnemyDeath(this);
		agent.enabled = false;
		DropWeapon();
        IsDead = true;
		Destroy(transform.parent.gameObject, 2f);
	}
}
