/*
 * Drives one AI character. A hand-built behaviour tree is evaluated in every Update, and its
 * leaves call action methods that all pass through Behaviour.InvokeImplementedAction to one shared
 * instance per Behaviour subclass. Each controller has at most one current behaviour: asking for a
 * different one exits the old one with Failure and enters the new one, and a Success or Failure
 * result from OnRun exits and clears it. Behaviours set the navigation target, movement type, body
 * focus, aim target and weapon alertness as requests, and Update applies them in a fixed order
 * after the tree runs. During stuns a physics-driven brick mode replaces the NavMeshAgent, and a
 * timed cache limits how often sight is sphere-cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using SHNodeCanvas;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Node = SHNodeCanvas.Node;
using Selector = SHNodeCanvas.Selector;
using Sequencer = SHNodeCanvas.Sequencer;
using Status = NodeCanvas.Status;

//..............................................................................................

public class BriraroAiController : MonoBehaviour
{
	#region Fields

	/// <summary>
	/// When set, Awake destroys this component right after building the tree and wiring any
	/// NodeCanvas subtree. That happens before the player lookup, manager registration and all
	/// navigation setup.
	/// </summary>
	[Header("General")]
	public bool MOCKUP = false;

	public BriraroAiBody enemyBody;

	/// <summary>
	/// Shared by every controller. SetPlayer fills it once from the object tagged "Player", and
	/// almost every check and behaviour reads it without a null test, so that object must exist
	/// before the first tree evaluation.
	/// </summary>
	public static Transform Player;
	bool stopCheck = false;

	#endregion

	#region Behaviour classes

	public delegate void PickupDelegate(BriraroAiWeapon wpn);
	public delegate void AnimationEventDelegate();
	public delegate void DropWeaponEventDelegate(GameObject droppedweapon);
	public delegate void GrabDelegate(Transform target);

	/// <summary>
	/// PickupWeapon raises this after Setup and before it places the weapon itself, so a handler
	/// that moves the weapon is overridden by that placement. Start raises it too, for the weapon
	/// that is already assigned.
	/// </summary>
	public event PickupDelegate OnPickupWeapon;
	public event AnimationEventDelegate OnStun;
	public event AnimationEventDelegate OnKill;
	public event AnimationEventDelegate OnStunEnd;
	public event DropWeaponEventDelegate OnDropWeapon;
	public event GrabDelegate OnGrab;
	public event GrabDelegate OnGrabEnd;

	/// <summary>
	/// Static registry keyed by concrete Behaviour type, filled once by SetupBehaviours. All
	/// controllers share these instances, and no behaviour class has fields, so every piece of
	/// per-enemy state lives on the controller passed in.
	/// </summary>
	private static Dictionary<Type, Behaviour> _behaviours = new Dictionary<Type, Behaviour>();
	private static bool _staticSetup = false;
	/// <summary>
	/// Type of the behaviour now running for this controller, or null when none is. Only
	/// InvokeImplementedAction writes it, so a behaviour's OnEnter runs again whenever it is asked
	/// for after being cleared or displaced.
	/// </summary>
	public Type CurrentBehavior { get; private set; }

	/// <summary>
	/// Base for leaf actions. OnEnter runs once when a behaviour becomes current, OnRun on every
	/// tick the tree asks for it, and OnExit once, either with the finishing status or with Failure
	/// when another behaviour displaces it.
	/// </summary>
	public abstract class Behaviour
	{
		public virtual void OnEnter(BriraroAiController controller)
		{
		}

		/// <summary>
		/// A subclass that doesn't override OnRun returns Error. InvokeImplementedAction treats
		/// neither Error nor Running as finished, so such a behaviour stays current.
		/// </summary>
		public virtual Status OnRun(BriraroAiController controller)
		{
			return Status.Error;
		}
	
		public virtual void OnExit(BriraroAiController controller, Status status)
		{
		}

		/// <summary>
		/// Example: Wander is current and the tree now asks for Stunned. Wander.OnExit(Failure)
		/// runs, CurrentBehavior becomes Stunned, Stunned.OnEnter runs, then Stunned.OnRun. When
		/// that later returns Success, Stunned.OnExit(Success) runs and CurrentBehavior becomes
		/// null, so the next request for any type enters it afresh.
		/// </summary>
		public static Status InvokeImplementedAction(Type behaviourClass, BriraroAiController controller)
		{
			// The displaced behaviour always exits with Failure, however far it got. Behaviours
			// such as the camping ones rely on that status to undo the claims they made in
			// OnEnter.
			if (controller.CurrentBehavior == null || controller.CurrentBehavior != behaviourClass)
			{
				if (controller.CurrentBehavior != null)
				{
					_behaviours[controller.CurrentBehavior].OnExit(controller, Status.Failure);
				}
				controller.CurrentBehavior = behaviourClass;
				_behaviours[controller.CurrentBehavior].OnEnter(controller);
			}
			// Running keeps the behaviour current, so the next call skips OnEnter and only runs
			// OnRun again. A behaviour that returns Success on its first OnRun enters, runs and
			// exits within this single call.
			Status runStatus = _behaviours[controller.CurrentBehavior].OnRun(controller);
			if ((runStatus == Status.Failure) || (runStatus == Status.Success))
			{
				_behaviours[controller.CurrentBehavior].OnExit(controller, runStatus);
				controller.CurrentBehavior = null;
			}
			return runStatus;
		}
	}
	
	/// <summary>
	/// Reflection scans the assembly that holds Behaviour for concrete subclasses, the nested
	/// classes below among them, and creates each through its parameterless constructor. A type
	/// passed to InvokeImplementedAction that this scan misses makes the dictionary lookup throw.
	/// The static flag means only the first Awake pays for the scan.
	/// </summary>
	private static void SetupBehaviours()
	{
		if (!_staticSetup)
		{
			foreach(
				var t
				in Assembly.GetAssembly(typeof (Behaviour)).GetTypes().Where(
					myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof (Behaviour)))
			)
			{
				_behaviours.Add(t, (Behaviour) Activator.CreateInstance(t));
			}
			_staticSetup = true;
		}
	}

	/// <summary>
	/// Runs to a point from RandomWorstNavPointNavigation with the weapon lowered. It succeeds once
	/// within 2 units horizontally and under 1 unit vertically of the target, as ReachedTransform
	/// measures.
	/// </summary>
	public class PanicRunBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Running);
			controller.WeaponLower();
			controller.SetBodyFocusToForward();
			controller.RandomWorstNavPointNavigation();
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			if (controller.ReachedTransform(controller.NavigationTarget, 2f))
				return Status.Success;
			return Status.Running;
		}
	}

	/// <summary>
	/// Raises OnStun, sets the animator's Crouch bool and stands with the weapon lowered. OnRun
	/// always returns Running, so this ends only when the tree asks for another behaviour.
	/// </summary>
	public class HideBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.OnStun();
			controller._animator.animator.SetBool("Crouch", true);
			controller.SetMovement(Movement.Standing);
			controller.WeaponLower();
			controller.SetBodyFocusToForward();
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			return Status.Running;
		}
	}

	/// <summary>
	/// Brick mode is already on when this starts, because Stun enabled it, so the velocity set here
	/// drives the now non-kinematic Rigidbody toward stunDestination at StunWalkSpeed. IsAware is
	/// forced on, so the enemy comes out of the stun already aware.
	/// </summary>
	public class StunnedBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.IsAware = true;
			controller.GetComponent<Rigidbody>().velocity = (controller.stunDestination - controller.transform.position).normalized * controller.StunWalkSpeed;
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			// Runs every stunned tick, so sliding off an edge during the stun ends in a
			// directional death through UpdateBrickGrounding.
			controller.UpdateBrickGrounding();
			// With StunTime 2 and no stun modifier, Stun sets the timer to 2. At 60 frames per
			// second it reaches zero after about 120 ticks, and then IsStunned turns false and
			// this returns Success.
			controller.StunTimer -= Time.deltaTime;
			if (!controller.IsStunned())
				return Status.Success;
			return Status.Running;
		}

		/// <summary>
		/// Runs whether the stun ran out or the tree displaced this behaviour, so brick mode is
		/// always left and OnStunEnd always raised. EndStun does the same three steps from outside
		/// the tree.
		/// </summary>
		public override void OnExit(BriraroAiController controller, Status status)
		{
			controller.StunTimer = -1f;
			controller.DisableBrickMode();
			controller.OnStunEnd();
		}
	}

	/// <summary>
	/// Alternates walking to random navigation points with pauses of 5 to 10 seconds. A nonzero
	/// standingTime means a pause is in progress, and its clock uses unscaled delta time, so pause
	/// length ignores Time.timeScale.
	/// </summary>
	public class WanderBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Walking);
			controller.RandomNavPointNavigation();
			controller.WeaponLower();
			controller.SetBodyFocusToForward();
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			// The pause branch comes first, so neither arrival nor stuck checks run while
			// standing.
			if (controller.standingTime != 0f)
			{
				controller.elapsedStandingTime += Time.unscaledDeltaTime;
				if (controller.elapsedStandingTime >= controller.standingTime)
				{
					controller.RandomNavPointNavigationForcedReroll();
					controller.elapsedStandingTime = 0f;
					controller.standingTime = 0f;
				}
			}
			else if (controller.ReachedTransform(controller.NavigationTarget, 2f))
			{
				ShouldIStayOrShouldIGoNow(controller);
			}
			else if (controller._agent.velocity.magnitude == 0f)
			{
				NavMeshPath path = new NavMeshPath();
				NavMesh.CalculatePath(controller.transform.position, controller.NavigationTarget.position, NavMesh.AllAreas, path);
				if (path.status != NavMeshPathStatus.PathComplete)
				{
					ShouldIStayOrShouldIGoNow(controller);
				}
			}
			return Status.Running;
		}

		/// <summary>
		/// Coin flip. Below 0.5 it picks a new random point at once and clears any pause. Otherwise
		/// it starts a pause: for example, Random.Range returns 7.3, and after 7.3 unscaled seconds
		/// OnRun calls the forced reroll and zeroes both timers.
		/// </summary>
		public void ShouldIStayOrShouldIGoNow(BriraroAiController controller)
		{
			if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
			{
				controller.RandomNavPointNavigationForcedReroll();
				controller.elapsedStandingTime = 0f;
				controller.standingTime = 0f;
			}
			else
			{
				controller.elapsedStandingTime = 0f;
				controller.standingTime = UnityEngine.Random.Range(5f, 10f);
			}
		}
	}

	/// <summary>
	/// Walks to gunToPickup, which one of the WantsPickup checks chose and marked as reserved. The
	/// pickup itself happens when the animator's weapon-picked event calls OnWeaponPicked, which
	/// sets weaponPicked; this behaviour then reports Success.
	/// </summary>
	public class WeaponPickupBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			if (controller.gunToPickup != null)
			{
				// Recording the position lets UpdateTargetPosition repath only when the pickup has
				// moved since the last check.
				controller.gunToPickupPrevPosition = controller.gunToPickup.transform.position;
				controller.NavigationTarget.position = controller.gunToPickup.transform.position;
				controller._agent.SetDestination(controller.NavigationTarget.position);
				controller.SetMovement(Movement.Running);
				controller.StartLookingAt(controller.gunToPickup.transform);
				// With more than 3 units of path left the body faces its direction of travel, and
				// closer in it faces the pickup. OnRun repeats this choice on every tick.
				if (controller._agent.remainingDistance > 3f)
					controller.SetBodyFocusToForward();
				else
					controller.SetBodyFocus(controller.gunToPickup.transform);
			}
			// Cleared on every entry, so a pickup finished during an earlier run of this behaviour
			// isn't taken as this run's success.
			controller.weaponPicked = false;
		}

		public override Status OnRun(BriraroAiController controller)
		{
			Status status = Status.Failure;
			// All four tests are needed on every tick, in this order, so UpdateTargetPosition is
			// never reached with a null pickup. If any fails, status stays Failure and the
			// reservation is released below.
			if (controller.gunToPickup != null && UpdateTargetPosition(controller) && controller.gunToPickup.activeSelf && controller.gunToPickup.GetComponent<GunPickup>().isActiveAndEnabled)
			{
				if (controller._agent.remainingDistance > 3f)
					controller.SetBodyFocusToForward();
				else
					controller.SetBodyFocus(controller.gunToPickup.transform);

				float handDistance = Vector3.Distance(controller._animator.RightHand.position, controller.gunToPickup.transform.position);
				if (controller.weaponPicked)
				{
					controller.ReevaluateBehaviourTreeNextFrame();
					status = Status.Success;
				}
				else
				{
					// The reach test starts 1 unit above the feet. A pickup on the floor 0.8 units
					// ahead is sqrt(0.64 + 1) ≈ 1.28 away, so OnGrab does not fire yet; at 0.7
					// units ahead it is about 1.22 and OnGrab fires, and it fires again on each
					// tick it stays in reach.
					Vector3 reachPosition = controller.transform.position;
					reachPosition.y += 1f;
					if (Vector3.Distance(reachPosition, controller.gunToPickup.transform.position) < 1.25f && controller.OnGrab != null)
					{
						controller.OnGrab(controller.gunToPickup.transform);
					}
					// Reset to zero in OnExit, so it only covers the current attempt.
					controller.grabTimer += Time.deltaTime;
					status = Status.Running;
				}
			}
			// Clearing IsReserved lets GetNearestGunPickup offer this pickup to any controller
			// again, including this one.
			if (status == Status.Failure)
			{
				if (controller.gunToPickup != null)
				{
					controller.gunToPickup.GetComponent<GunPickup>().IsReserved = false;
				}
				controller.gunToPickup = null;
			}
			return status;
		}

		/// <summary>
		/// The pickup is invalid when no NavMesh point lies within 5 units of it (area mask 1). If
		/// it has moved since the last check, the route is recalculated: a complete path becomes
		/// the new destination, while an incomplete one asks for reevaluation next frame and
		/// reports invalid. An unmoved pickup is valid without recalculating.
		/// </summary>
		protected bool UpdateTargetPosition(BriraroAiController controller)
		{
			bool valid = true;
			NavMeshHit hit;
			if (!NavMesh.SamplePosition(controller.gunToPickup.transform.position, out hit, 5f, 1))
			{
				valid = false;
			}
			else if (controller.gunToPickupPrevPosition != controller.gunToPickup.transform.position)
			{
				NavMeshPath path = new NavMeshPath();
				NavMesh.CalculatePath(controller.transform.position, controller.gunToPickup.transform.position, NavMesh.AllAreas, path);
				if (path.status == NavMeshPathStatus.PathComplete)
				{
					controller.NavigationTarget.position = controller.gunToPickup.transform.position;
					controller._agent.SetDestination(controller.NavigationTarget.position);
					controller.gunToPickupPrevPosition = controller.gunToPickup.transform.position;
				}
				else
				{
					controller.ReevaluateBehaviourTreeNextFrame();
					valid = false;
				}
			}
			return valid;
		}

		/// <summary>
		/// Success only follows weaponPicked, which OnWeaponPicked sets after handing the pickup to
		/// PickupWeaponPickup, so only other endings release the reservation. OnGrabEnd is raised
		/// on every exit to end any grab that OnGrab started.
		/// </summary>
		public override void OnExit(BriraroAiController controller, Status status)
		{
			if (status != Status.Success && controller.gunToPickup != null)
			{
				controller.gunToPickup.GetComponent<GunPickup>().IsReserved = false;
			}
			controller.grabTimer = 0f;
			controller.OnGrabEnd(null);
		}
	}

	/// <summary>
	/// Chases the player through GoToPlayer on every tick. Beyond the distance threshold (5 on
	/// entry, 3 while running) it faces its path and stops looking; closer in it faces and looks at
	/// the player. guard stays on while active, so UpdateGuard can raise the animator's guard pose.
	/// </summary>
	public class MeleeChaseBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Running);
			controller.guard = true;
			controller.GoToPlayer();
			if (controller._agent.remainingDistance > 5f)
			{
				controller.SetBodyFocusToForward();
				controller.StopLooking();
			}
			else
			{
				controller.SetBodyFocusToPlayer();
				controller.StartLookingAt(Player);
			}
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller.GoToPlayer();
			if (controller._agent.remainingDistance > 3f)
			{
				controller.SetBodyFocusToForward();
				controller.StopLooking();
			}
			else
			{
				controller.SetBodyFocusToPlayer();
				controller.StartLookingAt(Player);
			}

			// Heights are dropped so a player on a step or mid-jump still counts. With
			// MeleeAttackDistance 1, a player 0.9 units away on the floor plane and 1.5 units
			// higher still ends the chase with Success, provided they are within 45 degrees of
			// forward.
			Vector3 pos = controller.transform.position;
			Vector3 playerPos = Player.position;
			pos.y = 0f;
			playerPos.y = 0f;
			float distance = Vector3.Distance(pos, playerPos);

			float signedAngle;
			bool inFront = controller.PlayerIsInFrontOfEnemy(45f, out signedAngle);
			if (distance <= controller.MeleeAttackDistance && inFront)
				return Status.Success;
			return Status.Running;
		}

		public override void OnExit(BriraroAiController controller, Status status)
		{
			controller.guard = false;
		}
	}

	/// <summary>
	/// Stands next to the player and punches. weapon.ShootHappened is set whenever no punch
	/// animation is playing, and the kill check below relies on the animator's MeleeDamage flag.
	/// </summary>
	public class MeleeAttackBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Running);
			controller.SetAimTargetAtPlayer();
			controller.SetBodyFocusToPlayer();
			controller.StopLooking();
			if (!controller.IsInPunchAnim)
			{
				controller._animator.StopShooting();
				controller.weapon.ShootHappened = true;
			}
			controller.guard = true;
		}

		public override Status OnRun(BriraroAiController controller)
		{
			if (MainDebug.isDebugActive)
			{
				DebugText.WriteLine("controller.IsInPunchAnim " + controller.IsInPunchAnim);
			}

			// Distance is measured from the weapon. It is flattened only when the height gap is
			// under 1 unit, so a player on a ledge 1.5 units higher is measured in full 3D.
			Vector3 weaponPos = controller.weapon.transform.position;
			Vector3 playerPos = Player.position;
			if (Mathf.Abs(weaponPos.y - playerPos.y) < 1f)
			{
				weaponPos.y = 0f;
				playerPos.y = 0f;
			}
			float distance = Vector3.Distance(weaponPos, playerPos);

			float signedAngle;
			bool inFront = controller.PlayerIsInFrontOfEnemy(45f, out signedAngle);
			// The turn animations are used only while Standing, which Update sets once the agent
			// has arrived and has no path. While moving, UpdateBodyFocus turns the body instead. A
			// positive signedAngle picks TurnLeft.
			if (!inFront && controller.MovementType == Movement.Standing)
			{
				if (Mathf.Sign(signedAngle) > 0f)
					controller._animator.TurnLeft();
				else
					controller._animator.TurnRight();
			}

			// Being out of range or not facing the player ends the attack only when no punch is
			// playing, so a punch already started always finishes first.
			if (distance > controller.MeleeAttackDistance || !inFront)
			{
				if (!controller.IsInPunchAnim)
					return Status.Failure;
			}

			if (!controller.IsInPunchAnim && !PlayerActions.CURRENT.IsDead())
			{
				if (!PlayerActions.CURRENT.IsDead())
				{
					controller.weapon.ShootHappened = true;
				}
				else
				{
					controller.IsAware = false;
					controller.SetMovement(Movement.Standing);
					controller.ReevaluateBehaviourTreeNextFrame();
					return Status.Success;
				}
			}

			// Keeps the agent pressed toward the player during the attack so small player
			// movements don't break range.
			controller.GoToPlayer();

			// The kill needs both the animator's damage flag and the weapon within 0.75 units. The
			// kill point passed to the player sits 1.6 units above the enemy's feet.
			if (controller._animator.MeleeDamage && distance < 0.75f)
			{
				PlayerActions.ShakeGlowReaction(0.1f);
				PlayerActions.CURRENT.Kill(controller.transform.position + Vector3.up * 1.6f, false, false);
			}
			return Status.Running;
		}

		public override void OnExit(BriraroAiController controller, Status status)
		{
			controller.guard = false;
		}
	}

	/// <summary>
	/// Close-range attack used while holding a gun. It stands, puts the animator into melee with
	/// EnterMelee, and fails as soon as the player leaves MeleeGunAttackDistance on the floor
	/// plane. That failure hands control back to the gun branches of the tree.
	/// </summary>
	public class MeleeGunAttackBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Standing);
			controller.SetAimTargetAtPlayer();
			controller.SetBodyFocusToPlayer();
			controller._animator.EnterMelee();
			controller.StopLooking();
			if (!controller.IsInPunchAnim)
			{
				controller.weapon.ShootHappened = true;
			}
			controller.guard = true;
		}

		public override Status OnRun(BriraroAiController controller)
		{
			if (!controller.IsPlayerInMeleeGunattackDistance())
				return Status.Failure;

			float signedAngle;
			bool inFront = controller.PlayerIsInFrontOfEnemy(45f, out signedAngle);
			// Movement is Standing here from OnEnter, so the turn animations are used without the
			// movement check the fist attack has.
			if (!inFront)
			{
				if (Mathf.Sign(signedAngle) > 0f)
					controller._animator.TurnLeft();
				else
					controller._animator.TurnRight();
			}

			if (!controller.IsInPunchAnim && !PlayerActions.CURRENT.IsDead() && inFront)
			{
				if (!PlayerActions.CURRENT.IsDead())
				{
					controller.weapon.ShootHappened = true;
				}
				else
				{
					controller.IsAware = false;
					controller.SetMovement(Movement.Standing);
					controller.ReevaluateBehaviourTreeNextFrame();
					return Status.Success;
				}
			}

			Vector3 weaponPos = controller.weapon.transform.position;
			Vector3 playerPos = Player.position;
			if (Mathf.Abs(weaponPos.y - playerPos.y) < 1f)
			{
				weaponPos.y = 0f;
				playerPos.y = 0f;
			}
			float distance = Vector3.Distance(weaponPos, playerPos);

			// The damage radius is 0.5, tighter than the 0.75 of the fist attack.
			if (controller._animator.MeleeDamage && distance < 0.5f)
			{
				PlayerActions.ShakeGlowReaction(0.1f);
				PlayerActions.CURRENT.Kill(controller.transform.position + Vector3.up * 1.6f, false, false);
			}
			return Status.Running;
		}

		/// <summary>
		/// Undoes EnterMelee and resets the weapon's attack delay on every exit, finished or
		/// displaced, so the gun's next shot starts from a clean state.
		/// </summary>
		public override void OnExit(BriraroAiController controller, Status status)
		{
			controller._animator.ExitMelee();
			controller.weapon.ResetAttackDelay();
			controller.guard = false;
		}
	}

	/// <summary>
	/// Runs at the player with a katana, facing and looking at them. Only a KatanaBriraroAiWeapon
	/// can end the chase with Success. The distance runs from the enemy's feet to the ground point
	/// below the player, so a jumping player is measured at the floor.
	/// </summary>
	public class MeleeWeaponChaseBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.standsStillWhileShooting = false;
			controller.SetMovement(Movement.Running);
			controller.SetAimTargetAtPlayer();
			controller.SetBodyFocusToPlayer();
			controller.StartLookingAt(Player);
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller.GoToPlayer();
			KatanaBriraroAiWeapon katana = controller.weapon as KatanaBriraroAiWeapon;
			if (katana != null)
			{
				float signedAngle;
				bool inFront = controller.PlayerIsInFrontOfEnemy(45f, out signedAngle);
				if (Vector3.Distance(controller.transform.position, controller.GetGroundPosition(Player.transform.position)) <= katana.AttackDistance && inFront)
					return Status.Success;
			}
			return Status.Running;
		}
	}

	/// <summary>
	/// Katana attack. It fails when the player is out of AttackDistance or outside 45 degrees, and
	/// it requests a swing through ShootHappened whenever no hit animation is playing.
	/// </summary>
	public class MeleeWeaponAttackBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.weapon.ShootHappened = true;
			controller.standsStillWhileShooting = false;
			controller.SetAimTargetAtPlayer();
			controller.SetBodyFocusToPlayer();
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller.GoToPlayer();

			float signedAngle;
			bool inFront = controller.PlayerIsInFrontOfEnemy(45f, out signedAngle);
			if (!inFront && controller.MovementType == Movement.Standing)
			{
				if (Mathf.Sign(signedAngle) > 0f)
					controller._animator.TurnLeft();
				else
					controller._animator.TurnRight();
			}

			KatanaBriraroAiWeapon katana = controller.weapon as KatanaBriraroAiWeapon;
			if (katana != null)
			{
				if (Vector3.Distance(controller.transform.position, controller.GetGroundPosition(Player.transform.position)) > katana.AttackDistance || !inFront)
					return Status.Failure;
			}

			if (!controller.IsInHitAnim)
			{
				controller.weapon.ShootHappened = true;
			}

			// A hit that the katana's own CheckDamage confirms against the player's CustomCollider
			// kills the player. The enemy then drops awareness and stands, so the tree replans on
			// the next frame.
			if (controller._animator.MeleeWeaponDamage && katana.CheckDamage(PlayerActions.CURRENT.GetComponentInChildren<CustomCollider>()))
			{
				PlayerActions.ShakeGlowReaction(0.1f);
				PlayerActions.CURRENT.Kill(controller.transform.position + Vector3.up * 1.6f, false, false);
				controller.IsAware = false;
				controller.SetMovement(Movement.Standing);
				controller.ReevaluateBehaviourTreeNextFrame();
				return Status.Success;
			}
			return Status.Running;
		}
	}

	/// <summary>
	/// While the player is not visible, not even through the sight afterglow, it keeps aiming and
	/// moves between tactical points. stayInPlaceTime 0 forces a new pick whenever any time has
	/// built up since the last change. It succeeds as soon as the player is seen, which lets the
	/// enclosing Sequencer go on to the attack selector.
	/// </summary>
	public class SeekBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Running);
			controller.SetBodyFocusToPlayer();
			controller.WeaponLower();
			controller.LocationPicker.Reset();
			controller.RefreshNavigationTarget = true;
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			if (!controller.CanSeePlayer360())
			{
				controller.SetAimTargetAtPlayer();
				controller.Aim();
				controller.OptimalPointNavigation(false, 0f);
				return Status.Running;
			}
			return Status.Success;
		}
	}

	/// <summary>
	/// Holds a band of ±1 unit around MinimumMeleeDistanceToPlayer. With the default 3, it backs
	/// off below 2 units, closes in above 4 and circles in between. UpdateCrossVec flips the
	/// circling direction every 2 to 5 seconds, and the behaviour never finishes on its own.
	/// </summary>
	public class KeepDistanceToPlayerBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Running);
			controller.SetBodyFocusToPlayer();
			controller.SetAimTargetAtPlayer();
			controller.WeaponPrepare();
			controller.StartLookingAt(Player);
		}

		public override Status OnRun(BriraroAiController controller)
		{
			float distance = Vector3.Distance(controller.transform.position, Player.position);
			controller.UpdateCrossVec();
			if (distance < controller.MinimumMeleeDistanceToPlayer - 1f)
				controller.GoAwayFromPlayer();
			else if (distance > controller.MinimumMeleeDistanceToPlayer + 1f)
				controller.GoToPlayer();
			else
				controller.GoAroundPlayer();
			return Status.Running;
		}
	}

	/// <summary>
	/// Repositions while shooting. It returns Failure as soon as CanSeePlayer360 is false,
	/// afterglow included, which gives control back to the seek step of the enclosing sequence.
	/// </summary>
	public class GunAttackBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetAimTargetAtPlayer();
			controller.Aim();
			controller._lookAtTarget = Player;
			controller.SetBodyFocusToPlayer();
			controller.RefreshAimTarget();
			controller.SetMovement(Movement.Running);
			controller.LocationPicker.Reset();
			controller.RefreshNavigationTarget = true;
			controller.StartLookingAt(Player);
		}

		public override Status OnRun(BriraroAiController controller)
		{
			if (controller.CanSeePlayer360())
			{
				UpdateLocation(controller);
				if (controller.AimTargetComponent.IsTargetInSight())
				{
					controller.WeaponPrepare();
					GunAttack(controller);
				}
				else
				{
					controller.SetAimTargetAtPlayer();
					controller.WeaponLower();
				}
				return Status.Running;
			}
			return Status.Failure;
		}

		/// <summary>
		/// Virtual so the defensive variant can swap in distance-keeping navigation while keeping
		/// the same firing logic.
		/// </summary>
		protected virtual void UpdateLocation(BriraroAiController controller)
		{
			controller.OptimalPointNavigation(false, 2f);
		}

		/// <summary>
		/// Gate for firing. Nothing fires during the 0.05 s reroll wait after a shot. The aim
		/// target keeps following the player until the weapon is within stopAimingTime of ready,
		/// and also while the line from eyes to muzzle is blocked. A shot needs the attack ready, a
		/// clear muzzle and either a series in progress or a ready AimTarget, and every shot
		/// schedules the next reroll.
		/// </summary>
		protected virtual void GunAttack(BriraroAiController controller)
		{
			if (controller.UpdateTargetReroll())
			{
				bool weaponInPosition = controller.isWeaponInRightPosition();
				if (controller.weapon.GetTimeToReady() > controller.stopAimingTime || !weaponInPosition)
				{
					controller.RefreshAimTarget();
				}
				controller.Aim();
				if (controller.weapon.IsAttackReady() && weaponInPosition)
				{
					if (controller.weapon.IsInMiddleOfSeries() || controller.AimTargetComponent.IsReady())
					{
						controller.weapon.Attack(controller.animationAimTarget.position);
						controller.RerollTarget();
					}
				}
			}
		}
	}

	/// <summary>
	/// Gun attack that keeps its distance. It forces a fresh point on entry, forces another
	/// whenever the player comes closer than half of MinimumDistanceToPlayer (5 units with the
	/// default 10), and then goes through the minimum-distance overload of OptimalPointNavigation.
	/// </summary>
	public class DefensiveGunAttackBehaviour : GunAttackBehaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			base.OnEnter(controller);
			controller.forceNavPointReroll = true;
		}

		protected override void UpdateLocation(BriraroAiController controller)
		{
			float distance = Vector3.Distance(controller.transform.position, Player.position);
			if (distance < controller.MinimumDistanceToPlayer * 0.5f)
			{
				controller.forceNavPointReroll = true;
			}
			// forceNavPointReroll is consumed here. GoToPlayer also sets it, so a chase just
			// before this behaviour leads to a fresh pick.
			controller.OptimalPointNavigation(controller.MinimumDistanceToPlayer, controller.forceNavPointReroll);
			controller.forceNavPointReroll = false;
		}
	}

	/// <summary>
	/// Walks to the closest camping point with the weapon lowered, marking it Checked on entry. It
	/// succeeds when no point exists or the enemy is within 0.2 units of it. When displaced it
	/// exits with Failure and clears the Checked flag it set.
	/// </summary>
	public class WalkToCampingPointBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Walking);
			controller.CampingPointNavigation();
			controller.WeaponLower();
			controller.SetBodyFocusToForward();
			if (controller.currentCampingPoint != null)
			{
				controller.currentCampingPoint.Checked = true;
			}
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			if (controller.currentCampingPoint == null || controller.ReachedCurrentNavigationTarget(0.2f))
				return Status.Success;
			return Status.Running;
		}

		public override void OnExit(BriraroAiController controller, Status status)
		{
			if (status == Status.Failure && controller.currentCampingPoint != null)
			{
				controller.currentCampingPoint.Checked = false;
			}
		}
	}

	/// <summary>
	/// Runs to the closest camping point and reuses GunAttack to shoot on the way while the player
	/// is inside the sight cone. CanSeePlayer is used here, not the 360-degree check. Movement
	/// switches to Running only when a point was found.
	/// </summary>
	public class GoToCampingPointBehaviour : GunAttackBehaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.CampingPointNavigation();
			if (controller.currentCampingPoint != null)
			{
				controller.currentCampingPoint.Checked = true;
				controller.SetMovement(Movement.Running);
			}
			if (controller.CanSeePlayer())
				controller.SetBodyFocusToPlayer();
			else
				controller.SetBodyFocusToForward();
			controller.LocationPicker.Reset();
			controller.RefreshNavigationTarget = true;
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			if (controller.currentCampingPoint == null || controller.ReachedCurrentNavigationTarget(0.2f))
				return Status.Success;

			if (controller.CanSeePlayer())
			{
				controller.SetBodyFocusToPlayer();
				controller.SetAimTargetAtPlayer();
				if (controller.AimTargetComponent.IsTargetInSight())
				{
					controller.WeaponPrepare();
					GunAttack(controller);
				}
				else
				{
					controller.WeaponLower();
				}
			}
			else
			{
				controller.SetBodyFocusToForward();
				controller.WeaponLower();
			}
			return Status.Running;
		}

		public override void OnExit(BriraroAiController controller, Status status)
		{
			if (status == Status.Failure && controller.currentCampingPoint != null)
			{
				controller.currentCampingPoint.Checked = false;
			}
		}
	}

	/// <summary>
	/// Stands at the camping point facing its BodyFocus, or facing forward when there is none.
	/// OnRun always returns Running, so the tree has to move it on.
	/// </summary>
	public class StandStillBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.WeaponLower();
			SetBodyFocus(controller);
			controller.StartLookingAt(Player);
			if (controller.currentCampingPoint != null)
			{
				controller.currentCampingPoint.Checked = true;
			}
		}

		public override Status OnRun(BriraroAiController controller)
		{
			SetBodyFocus(controller);
			return Status.Running;
		}

		public override void OnExit(BriraroAiController controller, Status status)
		{
			if (status == Status.Failure && controller.currentCampingPoint != null)
			{
				controller.currentCampingPoint.Checked = false;
			}
		}

		protected void SetBodyFocus(BriraroAiController controller)
		{
			if (controller.currentCampingPoint != null)
				controller.SetBodyFocus(controller.currentCampingPoint.BodyFocus);
			else
				controller.SetBodyFocusToForward();
		}
	}

	/// <summary>
	/// Stationary gun attack. It releases any claimed probe on entry and fires only while the
	/// player is visible in 360 degrees and AimTargetComponent has them in sight. It never finishes
	/// by itself, and unlike the walking variants it clears Checked on every exit.
	/// </summary>
	public class StandStillGunAttackBehaviour : GunAttackBehaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetBodyFocusToPlayer();
			if (controller.currentCampingPoint != null)
			{
				controller.currentCampingPoint.Checked = true;
			}
			controller.LocationPicker.Reset();
			controller.RefreshNavigationTarget = true;
			controller.StartLookingAt(Player);
			if (controller.CurrentProbe != null)
			{
				controller.CurrentProbe.IsTaken = false;
				controller.CurrentProbe = null;
			}
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller.SetAimTargetAtPlayer();
			controller.WeaponPrepare();
			controller.Aim();
			if (controller.CanSeePlayer360() && controller.AimTargetComponent.IsTargetInSight())
			{
				GunAttack(controller);
			}
			return Status.Running;
		}

		public override void OnExit(BriraroAiController controller, Status status)
		{
			if (controller.currentCampingPoint != null)
			{
				controller.currentCampingPoint.Checked = false;
			}
		}
	}

	/// <summary>
	/// Like the stationary attack, but it fails once the player can't be seen, and on entry it sets
	/// the agent's destination to the point SamplePathPosition reports within 0.5 units along the
	/// current path, so the enemy pulls up close to where it is.
	/// </summary>
	public class StandStillGunAttackBehaviour2 : GunAttackBehaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetBodyFocusToPlayer();
			if (controller.currentCampingPoint != null)
			{
				controller.currentCampingPoint.Checked = true;
			}
			controller.LocationPicker.Reset();
			controller.RefreshNavigationTarget = true;
			controller.StartLookingAt(Player);

			NavMeshHit hit;
			controller._agent.SamplePathPosition(NavMesh.AllAreas, 0.5f, out hit);
			controller._agent.SetDestination(hit.position);

			if (controller.CurrentProbe != null)
			{
				controller.CurrentProbe.IsTaken = false;
				controller.CurrentProbe = null;
			}
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller.SetAimTargetAtPlayer();
			if (controller.CanSeePlayer360())
			{
				if (controller.AimTargetComponent.IsTargetInSight())
				{
					controller.WeaponPrepare();
					controller.Aim();
					GunAttack(controller);
				}
				else
				{
					controller.WeaponLower();
				}
				return Status.Running;
			}
			return Status.Failure;
		}

		public override void OnExit(BriraroAiController controller, Status status)
		{
			if (controller.currentCampingPoint != null)
			{
				controller.currentCampingPoint.Checked = false;
			}
		}
	}

	/// <summary>
	/// Aim behaviours stand still, keep the weapon raised and fully alerted, and return Running
	/// every tick, so they last until the tree switches away.
	/// </summary>
	public class AimAtPlayerBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Standing);
			controller.SetBodyFocusToPlayer();
			controller.StartLookingAt(Player);
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller.WeaponPrepare();
			controller.weapon.SetFullyAlerted();
			controller.SetAimTargetAtPlayer();
			controller.Aim();
			return Status.Running;
		}
	}

	public class AimBelowPlayerBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Standing);
			controller.SetBodyFocusToPlayer();
			controller.StartLookingAt(Player);
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller.WeaponPrepare();
			controller.weapon.SetFullyAlerted();
			controller.SetAimTargetSlightlyBelowPlayer();
			controller.Aim();
			return Status.Running;
		}
	}

	/// <summary>
	/// Aims at aimTransform, which AimAction stores just before the call, because behaviours have
	/// nothing but the controller to read from.
	/// </summary>
	public class AimBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Standing);
			controller.SetBodyFocusToForward();
			controller.StartLookingAt(controller.aimTransform);
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller.WeaponPrepare();
			controller.weapon.SetFullyAlerted();
			controller.SetAimTargetAt(controller.aimTransform.position);
			controller.Aim();
			return Status.Running;
		}
	}

	/// <summary>
	/// Same aiming as the base class, but it succeeds once the weapon is ready, the muzzle is clear
	/// from the eyes and AimTargetComponent reports ready.
	/// </summary>
	public class AimAndWaitBehaviour : AimBehaviour
	{
		public override Status OnRun(BriraroAiController controller)
		{
			base.OnRun(controller);
			if (controller.weapon.IsAttackReady() && controller.isWeaponInRightPosition() && controller.AimTargetComponent.IsReady())
				return Status.Success;
			return Status.Running;
		}
	}

	/// <summary>
	/// Fires one shot within a single call: it forces the attack ready, sets both aim targets to
	/// aimTransform and returns Success, so enter, run and exit all happen in one
	/// InvokeImplementedAction call.
	/// </summary>
	public class SingleShotBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Standing);
			controller.SetBodyFocusToForward();
			controller.StartLookingAt(controller.aimTransform);
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller.WeaponPrepare();
			controller.weapon.SetFullyAlerted();
			controller.SetAimTargetAt(controller.aimTransform.position);
			controller.animationAimTarget.position = controller.aimTransform.position;
			controller.Aim();
			controller.weapon.SetAttackReady();
			controller.weapon.Attack(controller.aimTransform.position);
			return Status.Success;
		}
	}

	/// <summary>
	/// Drives the head look target from the player's camera movement. HackerEuler adds up the
	/// frame's look deltas, clamped to ±80 degrees yaw and ±45 degrees pitch; for example a yaw of
	/// 78 plus an input of 5 stops at 80. The result becomes the local rotation of HackerLookAt,
	/// which HackerAction sets.
	/// </summary>
	public class HackerBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Standing);
			controller.SetBodyFocusToForward();
			controller._animator.animator.SetLayerWeight(7, 1f);
			controller._animator.LookAtIK.BriraroAiLookAtTarget.ImmidiateMode = true;
		}

		public override Status OnRun(BriraroAiController controller)
		{
			Transform cameraTransform = CameraManager.Instance.StandardCameraTransform;
			controller._animator.animator.SetFloat("LookAtY", -0.5f);
			controller._animator.animator.SetFloat("LookAtY", -0.5f);
			float maxYaw = 80f;
			float maxPitch = 45f;
			controller.HackerEuler.y = Mathf.Clamp(controller.HackerEuler.y + CameraLook.lastFrameXmovement, -maxYaw, maxYaw);
			controller.HackerEuler.x = Mathf.Clamp(controller.HackerEuler.x - CameraLook.lastFrameYmovement, -maxPitch, maxPitch);
			controller.HackerLookAt.localRotation = Quaternion.Euler(controller.HackerEuler);
			return Status.Running;
		}

		/// <summary>
		/// Maps degrees to the range -1 to 1 and folds angles back past ±90. Examples: 45 gives
		/// 0.5; 135 gives 1.5, folded to 0.5; 270 wraps to -90 and gives -1; 200 wraps to -160,
		/// which is -1.78, folded to -0.22. For negative input the % keeps the sign, so -270
		/// becomes -3, is folded twice and gives 1, the same as 90.
		/// </summary>
		public static float NormalizeAngle(float angle, bool debug = false)
		{
			angle %= 360f;
			angle = angle > 180f ? angle - 360f : angle;
			angle /= 90f;
			if (angle < -1f)
			{
				angle = -angle - 1f;
				angle -= 1f;
			}
			else if (angle > 1f)
			{
				angle -= 1f;
				angle = 1f - angle;
			}
			return angle;
		}
	}

	/// <summary>
	/// Goes to customNavTargetTransform after snapping it to the nearest NavMesh point with an
	/// unlimited search radius and area mask 1. It succeeds within 0.5 units horizontally and under
	/// 1 unit vertically.
	/// </summary>
	public class GoToPointBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Running);
			controller.SetBodyFocusToForward();
			if (controller.IsAware)
				controller.WeaponLower();
			else
				controller.WeaponPrepare();
			if (controller.CurrentProbe != null)
			{
				controller.CurrentProbe.IsTaken = false;
				controller.CurrentProbe = null;
			}
			NavMeshHit hit;
			NavMesh.SamplePosition(controller.customNavTargetTransform.position, out hit, float.MaxValue, 1);
			controller.SetNavigationTarget(hit.position);
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			if (controller.ReachedTransform(controller.NavigationTarget, 0.5f))
				return Status.Success;
			return Status.Running;
		}
	}

	/// <summary>
	/// The turn behaviours set an animator bool and succeed on the same tick, so they enter, run
	/// and exit in one call. Nothing in this class sets the bools back to false.
	/// </summary>
	public class TurnRightBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Standing);
			controller.SetBodyFocusToForward();
			if (controller.IsAware)
				controller.WeaponPrepare();
			else
				controller.WeaponLower();
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller._animator.animator.SetBool("TurnRight", true);
			return Status.Success;
		}
	}

	public class TurnLeftBehaviour : Behaviour
	{
		public override void OnEnter(BriraroAiController controller)
		{
			controller.SetMovement(Movement.Standing);
			controller.SetBodyFocusToForward();
			if (controller.IsAware)
				controller.WeaponPrepare();
			else
				controller.WeaponLower();
			controller.StopLooking();
		}

		public override Status OnRun(BriraroAiController controller)
		{
			controller._animator.animator.SetBool("TurnLeft", true);
			return Status.Success;
		}
	}

	#endregion

    //Behaviours
    #region BehaviourTree

    public Status PanicRunAction()
    {
        // Each leaf action in the trees below calls one of these wrappers. The wrappers that take
        // a Transform store it on the controller first, because behaviours have no other way to
        // receive arguments.
        return Behaviour.InvokeImplementedAction(typeof(PanicRunBehaviour), this);
    }

    public Status HideAction()
    {
        return Behaviour.InvokeImplementedAction(typeof(HideBehaviour), this);
    }

    public Status StunnedAction()
    {
        return Behaviour.InvokeImplementedAction(typeof(StunnedBehaviour), this);
    }

    public Status WanderAction()
    {
        return Behaviour.InvokeImplementedAction(typeof(WanderBehaviour), this);
    }

    public Status WeaponPickupAction()
    {
        return Behaviour.InvokeImplementedAction(typeof(WeaponPickupBehaviour), this);
    }

    public Status MeleeChaseAction()
    {
        return Behaviour.InvokeImplementedAction(typeof(MeleeChaseBehaviour), this);
    }

    public Status MeleeAttackAction()
    {
        return Behaviour.InvokeImplementedAction(typeof(MeleeAttackBehaviour), this);
    }

    public Status MeleeGunAttackAction()
    {
        return Behaviour.InvokeImplementedAction(typeof(MeleeGunAttackBehaviour), this);
    }
	
	public Status MeleeWeaponChaseAction()
	{
		return Behaviour.InvokeImplementedAction(typeof(MeleeWeaponChaseBehaviour), this);
	}

	public Status MeleeWeaponAttackAction()
	{
		return Behaviour.InvokeImplementedAction(typeof(MeleeWeaponAttackBehaviour), this);
	}

	public Status SeekAction()
	{
		return Behaviour.InvokeImplementedAction(typeof(SeekBehaviour), this);
	}

	public Status KeepDistanceToPlayerAction()
	{
		return Behaviour.InvokeImplementedAction(typeof(KeepDistanceToPlayerBehaviour), this);
	}

	public Status GunAttackAction()
	{
		return Behaviour.InvokeImplementedAction(typeof(GunAttackBehaviour), this);
	}
	
	public Status DefensiveGunAttackAction()
	{
		return Behaviour.InvokeImplementedAction(typeof (DefensiveGunAttackBehaviour), this);
	}

	public Status WalkToCampingPointAction()
	{
		return Behaviour.InvokeImplementedAction(typeof (WalkToCampingPointBehaviour), this);
	}
	
	public Status GoToCampingPointAction()
	{
		return Behaviour.InvokeImplementedAction(typeof (GoToCampingPointBehaviour), this);
	}

	public Status StandStillAction()
	{
		return Behaviour.InvokeImplementedAction(typeof (StandStillBehaviour), this);
	}

	public Status StandStillGunAttackAction()
	{
		return Behaviour.InvokeImplementedAction(typeof (StandStillGunAttackBehaviour), this);
	}
	
	public Status StandStillGunAttackAction2()
	{
		return Behaviour.InvokeImplementedAction(typeof (StandStillGunAttackBehaviour2), this);
	}

	public Status AimAtPlayerAction()
	{
		return Behaviour.InvokeImplementedAction(typeof (AimAtPlayerBehaviour), this);
	}

	public Status AimBelowPlayerAction()
	{
		return Behaviour.InvokeImplementedAction(typeof (AimBelowPlayerBehaviour), this);
	}

	public Status AimAction(Transform transform)
	{
		aimTransform = transform;
		return Behaviour.InvokeImplementedAction(typeof (AimBehaviour), this);
	}

	public Status AimAndWaitAction(Transform transform)
	{
		aimTransform = transform;
		return Behaviour.InvokeImplementedAction(typeof (AimAndWaitBehaviour), this);
	}

	public Status SingleShotAction(Transform transform)
	{
		aimTransform = transform;
		return Behaviour.InvokeImplementedAction(typeof (SingleShotBehaviour), this);
	}
	
	public Status HackerAction(Transform lookAt)
	{
		HackerLookAt = lookAt;
		return Behaviour.InvokeImplementedAction(typeof (HackerBehaviour), this);
	}

	public Status GoToPointAction(Transform target)
	{
		customNavTargetTransform = target;
		return Behaviour.InvokeImplementedAction(typeof (GoToPointBehaviour), this);
	}

	public Status TurnRightAction()
	{
		return Behaviour.InvokeImplementedAction(typeof (TurnRightBehaviour), this);
	}
	public Status TurnLeftAction()
	{
		return Behaviour.InvokeImplementedAction(typeof (TurnLeftBehaviour), this);
	}

	#region Behaviours

	/// <summary>
	/// Wraps a built subtree as a Node and keeps the controller. Each subtree class is constructed
	/// per controller, so the delegates it holds are bound to that controller's methods.
	/// </summary>
	public class BriraroAiControllerNode : Node
	{
		public BriraroAiControllerNode(BriraroAiController controller, Leaf child)
			: base(child, false)
		{
			Controller = controller;
		}

		public BriraroAiController Controller { get; protected set; }

	}

	//EnemyBT
	#region EnemyBT


	private class CoreBT : BriraroAiControllerNode
	{
		/// <summary>
		/// Root tree, in priority order. Stun comes first, then the injected NodeCanvas subtree,
		/// then the civilian branch, then the leaf tagged "Archetype" that SetAIArchetype replaces,
		/// and finally a reset of the whole tree. Because stun comes first, it takes over from any
		/// running behaviour, which then exits with Failure.
		/// </summary>
		public CoreBT(BriraroAiController controller)
			: base(controller,
				new Selector(
					new Selector(
						new StunBT(controller),
						new NodeCanvasBehaviourTree(),
						new CivilianBT(controller)
					),
					new Leaf(false,"Archetype"),
					new InvokeMethod(controller.ReevaluateBehaviourTree)
				)
			)
		{

		}

	}

	/// <summary>
	/// Branches on the weapon type: fists (MeleeBriraroAiWeapon), katana, or a gun. In each branch
	/// the enemy patrols while IsAware is false, then goes on to its attack subtree. A civilian
	/// weapon matches none of them, and CivilianBT handles it earlier in the root.
	/// </summary>
	public class EnemyOffensiveBT : BriraroAiControllerNode
	{
		public EnemyOffensiveBT(BriraroAiController controller)
			: base(controller,
				new Selector(
					new Conditional(controller.IsMelee, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new TryPickupWeaponOrMeleeAttackBT(controller)
						)
					),
					new Conditional(controller.HasMeleeWeapon, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new MeleeWeaponChaseAndAttackBT(controller)
						)
					),
					new Conditional(controller.HasGunWeapon, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new GunWeaponSeekAndAttackBT(controller)
						)
					)
				)
			)
		{

		}

	}

	/// <summary>
	/// Same weapon split as the offensive tree, except fists use BrawlerMeleeAttackBT, which looks
	/// for pickups only when one is very close.
	/// </summary>
	public class EnemyBrawlerBT : BriraroAiControllerNode
	{
		public EnemyBrawlerBT(BriraroAiController controller)
			: base(controller,
				new Selector(
					new Conditional(controller.IsMelee, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new BrawlerMeleeAttackBT(controller)
						)
					),
					new Conditional(controller.HasMeleeWeapon, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new MeleeWeaponChaseAndAttackBT(controller)
						)
					),
					new Conditional(controller.HasGunWeapon, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new GunWeaponSeekAndAttackBT(controller)
						)
					)
				)
			)
		{

		}

	}

	/// <summary>
	/// Fists prefer picking up a weapon and otherwise attack only while the player isn't looking at
	/// the enemy. Katana and gun branches use their distance-keeping variants.
	/// </summary>
	public class EnemyDefensiveBT : BriraroAiControllerNode
	{
		public EnemyDefensiveBT(BriraroAiController controller)
			: base(controller,
				new Selector(
					new Conditional(controller.IsMelee, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new PikcupWeaponOrDefensiveMeleeAttackBT(controller)
						)
					),
					new Conditional(controller.HasMeleeWeapon, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new MeleeWeaponDefensiveBT(controller)
						)
					),
					new Conditional(controller.HasGunWeapon, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new DefensiveGunWeaponSeekAndAttackBT(controller)
						)
					)
				)
			)
		{

		}

	}

	/// <summary>
	/// The gun branch has no awareness gate here, because CamperGunWeaponBT runs AwarenessCheck
	/// itself and sends unaware enemies to their camping point.
	/// </summary>
	public class EnemyCamperBT : BriraroAiControllerNode
	{
		public EnemyCamperBT(BriraroAiController controller)
			: base(controller,
				new Selector(
					new Conditional(controller.IsMelee, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new PikcupWeaponOrDefensiveMeleeAttackBT(controller)
						)
					),
					new Conditional(controller.HasMeleeWeapon, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new MeleeWeaponDefensiveBT(controller)
						)
					),
					new Conditional(controller.HasGunWeapon, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new CamperGunWeaponBT(controller)
						)
					)
				)
			)
		{

		}

	}

	/// <summary>
	/// Fists and katana stay at a camping point until ChasePlayerCheck latches, which happens when
	/// the player comes within MinimumMeleeDistanceToPlayer or after a stun. Only then do they pick
	/// up a nearer melee weapon or chase and attack.
	/// </summary>
	public class EnemyCamperBrawlerBT : BriraroAiControllerNode
	{
		public EnemyCamperBrawlerBT(BriraroAiController controller)
			: base(controller,
				new Selector(
					new Conditional(controller.IsMelee, true,
						new Selector
						(
							new Conditional(controller.ChasePlayerCheck, false, new WalkToCampingPointAndStandStillBT(controller)),
							new Conditional(controller.WantsPickupClosestMeleeWeaponCheck, true, new ImplementedAction(controller.WeaponPickupAction)),
							new Sequencer
							(
								new ImplementedAction(controller.MeleeChaseAction),
								new ImplementedAction(controller.MeleeAttackAction)
							)								
						)
					),
					new Conditional(controller.HasMeleeWeapon, true,
						new Selector
						(
							new Conditional(controller.ChasePlayerCheck, false, new WalkToCampingPointAndStandStillBT(controller)),
							new MeleeWeaponChaseAndAttackBT(controller)
						)
					),
					new Conditional(controller.HasGunWeapon, true,
						new CamperGunWeaponBT(controller)
					)
				)
			)
		{

		}

	}

	public class EnemyCamperOffensiveBT : BriraroAiControllerNode
	{
		public EnemyCamperOffensiveBT(BriraroAiController controller)
			: base(controller,
				new Selector(
					new Conditional(controller.IsMelee, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new TryPickupWeaponOrMeleeAttackBT(controller)
						)
					),
					new Conditional(controller.HasMeleeWeapon, true,
						new Selector
						(
							new Conditional(controller.IsAwareCheck, false, new PatrolBT(controller)),
							new MeleeWeaponChaseAndAttackBT(controller)
						)
					),
					new Conditional(controller.HasGunWeapon, true,
						new CamperGunWeaponBT(controller)
					)
				)
			)
		{

		}

	}


	#endregion

	//Civilian
	#region CivilianBT

	private class CivilianBT : BriraroAiControllerNode
	{
		/// <summary>
		/// Civilians wander until PlayerIsArmedAwerenessCheck makes them aware, which needs the
		/// player both visible and armed. After that they run to a point from
		/// RandomWorstNavPointNavigation and then crouch there.
		/// </summary>
		public CivilianBT(BriraroAiController controller)
			: base(controller,
				new Conditional(controller.IsCivilian, true,
					new Selector
					(
						new Conditional(controller.IsAwareCheck, false, new CivilianPatrolBT(controller)),
						new PanicAndHideBT(controller)
					)
				)
			)
		{

		}

	}


	private class CivilianPatrolBT : BriraroAiControllerNode
	{
		public CivilianPatrolBT(BriraroAiController controller)
			: base(controller,
				new Conditional(controller.PlayerIsArmedAwerenessCheck, false, new ImplementedAction(controller.WanderAction))
			)
		{

		}

	}

	private class PanicAndHideBT : BriraroAiControllerNode
	{
		public PanicAndHideBT(BriraroAiController controller)
			: base(controller,
				new Sequencer(
					new ImplementedAction(controller.PanicRunAction),
					new ImplementedAction(controller.HideAction))
			)
		{

		}

	}

	#endregion

	//Stun
	#region StunBT

	private class StunBT : BriraroAiControllerNode
	{
		/// <summary>
		/// Runs StunnedAction while StunTimer is positive. Once it runs out, the stunned behaviour
		/// exits and the rest of the root selector is considered again.
		/// </summary>
		public StunBT(BriraroAiController controller)
			: base(controller,
				new Conditional(controller.IsStunned, true, new ImplementedAction(controller.StunnedAction))
			)
		{

		}

	}

	#endregion

	//Patrol
	#region PatrolBT

	private class PatrolBT : BriraroAiControllerNode
	{
		/// <summary>
		/// AwarenessCheck both updates IsAware, throttled to one sight roll every
		/// AwarenessWaitTime, and gates wandering. Once the enemy is aware, patrol stops and the
		/// sibling attack subtree takes over.
		/// </summary>
		public PatrolBT(BriraroAiController controller)
			: base(controller,
				new Conditional(controller.AwarenessCheck, false, new ImplementedAction(controller.WanderAction))
			)
		{

		}

	}

	#endregion

	//EnemyDiversBehaviours
	#region EnemyDiversBehaviours
	
	private class TryPickupWeaponOrMeleeAttackBT : BriraroAiControllerNode
	{
		/// <summary>
		/// Prefers a weapon pickup closer than the player. Otherwise it chases, and the attack step
		/// follows once the chase succeeds.
		/// </summary>
		public TryPickupWeaponOrMeleeAttackBT(BriraroAiController controller)
			: base(controller,
				new Selector(
					new Conditional(controller.WantsPickupCheck, true, new ImplementedAction(controller.WeaponPickupAction)),
					new Sequencer(
						new ImplementedAction(controller.MeleeChaseAction),
						new ImplementedAction(controller.MeleeAttackAction)
					)
				)
			)
		{

		}
	}

	private class MeleeWeaponChaseAndAttackBT : BriraroAiControllerNode
	{
		public MeleeWeaponChaseAndAttackBT(BriraroAiController controller)
			: base(controller,
				new Sequencer(
					new ImplementedAction(controller.MeleeWeaponChaseAction),
					new ImplementedAction(controller.MeleeWeaponAttackAction)
				)
			)
		{

		}
	}

	private class GunWeaponSeekAndAttackBT : BriraroAiControllerNode
	{
		/// <summary>
		/// Seeks until the player is seen. Inside MeleeGunAttackDistance it uses the close-range
		/// gun attack; otherwise it uses the moving gun attack, or the stationary one when
		/// standStillWhileShooting is set.
		/// </summary>
		public GunWeaponSeekAndAttackBT(BriraroAiController controller)
			: base(controller,
				new Sequencer(
					new ImplementedAction(controller.SeekAction),
					new Selector(
						new Conditional(controller.IsPlayerInMeleeGunattackDistance, false,
							new Selector(
								new Conditional(controller.StandStillWhileShooting, false, new ImplementedAction(controller.GunAttackAction)),
								new ImplementedAction(controller.StandStillGunAttackAction2)
							)
						),
						new ImplementedAction(controller.MeleeGunAttackAction)
					)
				)
			)
		{

		}
	}

	private class BrawlerMeleeAttackBT : BriraroAiControllerNode
	{
		/// <summary>
		/// Brawler fists check for a pickup only when one lies within 1.5 units of path and the
		/// player is more than 1.5 units away. The chase-and-attack sequence is gated on that check
		/// being false, and the pickup action follows it.
		/// </summary>
		public BrawlerMeleeAttackBT(BriraroAiController controller)
			: base(controller,
				new Sequencer(
					new Conditional(controller.WantsPickupCheckBrawler, false,
						new Sequencer(
							new ImplementedAction(controller.MeleeChaseAction),
							new ImplementedAction(controller.MeleeAttackAction)
						)
					),
					new ImplementedAction(controller.WeaponPickupAction)
				)
			)
		{

		}

	}

	#endregion
	
	//EnemyDefensiveBehaviours
	#region EnemyDefensiveBehaviours

	private class PikcupWeaponOrDefensiveMeleeAttackBT : BriraroAiControllerNode
	{
		/// <summary>
		/// Tries a gun pickup first, then a melee weapon pickup. Without one, it closes in for
		/// melee only while the player's camera points away from it, and keeps its distance while
		/// the camera points at it.
		/// </summary>
		public PikcupWeaponOrDefensiveMeleeAttackBT(BriraroAiController controller)
			: base(controller,
				new Selector(
					new Sequencer(
						new Selector(
							new Condition(controller.WantsPickupGunCheck, true),
							new Condition(controller.WantsPickupMeleeWeaponCheck, true)
						),
						new ImplementedAction(controller.WeaponPickupAction)
					),
					new Selector(
						new Conditional(
							controller.PlayerCanSeeMe, false,
							new Sequencer(
								new ImplementedAction(controller.MeleeChaseAction),
								new ImplementedAction(controller.MeleeAttackAction)
							)
						),
						new Conditional(
							controller.PlayerCanSeeMe, true,
							new ImplementedAction(controller.KeepDistanceToPlayerAction)
						)
					)
				)
			)
		{

		}

	}
	
	/// <summary>
	/// With a katana the enemy keeps its distance while the player's camera points at it, and
	/// chases and attacks while the camera points away.
	/// </summary>
	private class MeleeWeaponDefensiveBT : BriraroAiControllerNode
	{
		public MeleeWeaponDefensiveBT(BriraroAiController controller)
			: base(controller,
				new Selector(
					new Conditional(
						controller.PlayerCanSeeMe, true,
						new ImplementedAction(controller.KeepDistanceToPlayerAction)
					),
					new Sequencer
					(
						new Conditional(
							controller.PlayerCanSeeMe, false,
							new ImplementedAction(controller.MeleeWeaponChaseAction)
						),
						new ImplementedAction(controller.MeleeWeaponAttackAction)
					)
				)
			)
		{

		}

	}

	private class DefensiveGunWeaponSeekAndAttackBT : BriraroAiControllerNode
	{
		public DefensiveGunWeaponSeekAndAttackBT(BriraroAiController controller)
			: base(controller,
				new Sequencer(
					new ImplementedAction(controller.SeekAction),
					new Selector(
						new Conditional(controller.IsPlayerInMeleeGunattackDistance, false,
							new Selector(
								new Conditional(controller.StandStillWhileShooting, false, new ImplementedAction(controller.DefensiveGunAttackAction)),
								new ImplementedAction(controller.StandStillGunAttackAction2)
							)
						),
						new ImplementedAction(controller.MeleeGunAttackAction)
					)
				)
			)
		{

		}
	}

	#endregion

	//EnemyCamperBehaviours
	#region EnemyCamperBehaviours
	
	private class CamperGunWeaponBT : BriraroAiControllerNode
	{
		/// <summary>
		/// An unaware enemy walks to its camping point and stands. An aware one runs to a camping
		/// point shooting on the way, then fights from there, switching to the close-range gun
		/// attack when the player comes within MeleeGunAttackDistance.
		/// </summary>
		public CamperGunWeaponBT(BriraroAiController controller)
			: base(controller,
				new Selector
				(
					new Conditional(controller.AwarenessCheck, false, new WalkToCampingPointAndStandStillBT(controller)),
					new Sequencer(
						new ImplementedAction(controller.GoToCampingPointAction),
						new Selector(
							new Conditional(controller.IsPlayerInMeleeGunattackDistance, false,
								new ImplementedAction(controller.StandStillGunAttackAction)
							),
							new ImplementedAction(controller.MeleeGunAttackAction)
						)
					)
				)
			)
		{

		}
	}

	private class WalkToCampingPointAndStandStillBT : BriraroAiControllerNode
	{
		public WalkToCampingPointAndStandStillBT(BriraroAiController controller)
			: base(controller,
				new Sequencer(
					new ImplementedAction(controller.WalkToCampingPointAction),
					new ImplementedAction(controller.StandStillAction)
				)
			)
		{

		}
	}


	#endregion

	#endregion



	#endregion

	//AI locomotion
	#region Navigation
	[Header("Animator")]
	public BriraroAiAnimator _animator;
	/// <summary>
	/// NavigationTarget is a separate Transform that Awake moves under Folders.AI and Kill and
	/// Remove destroy. Most navigation code writes its position and then calls SetDestination, and
	/// ReachedTransform checks arrival against it.
	/// </summary>
	[Header("Navigation")]
	public NavMeshAgent _agent;
	public Transform NavigationTarget;
	/// <summary>
	/// Probe this enemy has claimed through IsTaken. Every method that picks a destination some
	/// other way first clears IsTaken and nulls this field, so a point is not left marked as taken.
	/// </summary>
	public EnvironmentProbe CurrentProbe;
	public LayerMask groundLayers;

	//Movementspeed
    [Header("Movement")]
    public float WalkingSpeed = 2.0f;
	public float RunningSpeed = 5.0f;
	/// <summary>
	/// Points either up or down. Crossing it with the flat direction from player to enemy gives the
	/// sideways step, so its sign sets the circling direction in GoAroundPlayer and the sideways
	/// drift in GoAwayFromPlayer.
	/// </summary>
	protected Vector3 crossVec = Vector3.up;
	protected const float crossVecTimeMin = 2f;
	protected const float crossVecTimeMax = 5f;
	public float Acceleration = 1f;
	/// <summary>
	/// +1 while Speed rises toward DesiredSpeed, -1 while it falls, 0 once it has arrived. SetSpeed
	/// sets it and UpdateSpeed consumes it.
	/// </summary>
	protected float AccelerationSign = 1f;
	public float BodyRotationSpeed = 90f;

	public bool MovementCloserOverTime;
	
	/// <summary>
	/// Time built up toward a forced pick in OptimalPointNavigation. Starting at 2 lets the first
	/// call with the default stayInPlaceTime of 2 pick almost at once.
	/// </summary>
	private float timeSinceLastNavTargetChange = 2f;

	private Transform customNavTargetTransform;

	public void SetNavigationTarget(Vector3 target)
	{
		NavigationTarget.position = target;
		_agent.SetDestination(target);
	}


	public void DrawAgentPath()
	{
		DrawPath(_agent.path, Color.yellow);
	}

	/// <summary>
	/// Debug lines between consecutive path corners. A path with fewer than two corners draws
	/// nothing.
	/// </summary>
	public void DrawPath(NavMeshPath path, Color col)
	{
		for (int i = 0; i < path.corners.Length - 1; i++)
			Debug.DrawLine(path.corners[i], path.corners[i + 1], col);
	}

	NavMeshPath testPath;

	/// <summary>
	/// Steps 1 unit sideways around the player. With the player due south, the flat direction
	/// toward the enemy is (0,0,1), and crossing it with up gives (-1,0,0), a step west. If the
	/// NavMesh has no point within 0.25 units of the step, the direction is flipped and tried
	/// again; if both fail, the target becomes the enemy's own position.
	/// </summary>
	public void GoAroundPlayer()
	{
		Vector3 toUs = (transform.position - Player.position);
		toUs.y = 0f;
		toUs.Normalize();

		var wat = Vector3.Cross(toUs, crossVec);

		NavMeshHit hitPos;
		bool nyeh = NavMesh.SamplePosition(transform.position + wat, out hitPos, 0.25f, 1);
		if (!nyeh)
		{
			crossVec.y = -crossVec.y;
			crossVecElapsedTime = 0f;
			wat = Vector3.Cross(toUs, crossVec);

			nyeh = NavMesh.SamplePosition(transform.position + wat, out hitPos, 0.25f, 1);
			if (!nyeh)
			{
				hitPos.position = transform.position;
			}
		}

		// Running is requested only when one of the sideways points was found. Otherwise movement
		// is left as it was while the target is set to the current position.
		if (nyeh)
			SetMovement(Movement.Running);

		if (CurrentProbe != null)
		{
			CurrentProbe.IsTaken = false;
			CurrentProbe = null;
		}
		NavigationTarget.position = hitPos.position;
		_agent.SetDestination(NavigationTarget.position);
	}

	/// <summary>
	/// The Player transform position lowered by 1.6 units. GoToPlayer and GoAwayFromPlayer use this
	/// point.
	/// </summary>
	public Vector3 PlayerPosition
	{
		get { return Player.position - new Vector3(0f, 1.6f, 0f); }
	}

	private bool forceNavPointReroll;

	/// <summary>
	/// Targets the NavMesh point within 1 unit of PlayerPosition. The destination is reissued only
	/// when that point has changed, so calling this every tick doesn't recalculate an unchanged
	/// path. When no point is found, it falls back to a forced tactical point pick.
	/// </summary>
	public void GoToPlayer()
	{
		float distanceToPoint = 2f;
		NavMeshHit hitPos;
		bool exactPointNavigation = false;
		hitPos = new NavMeshHit();
		exactPointNavigation = NavMesh.SamplePosition(PlayerPosition, out hitPos, 1f, NavMesh.AllAreas);

		if (exactPointNavigation)
		{
			if (NavigationTarget.position != hitPos.position)
			{
				NavigationTarget.position = hitPos.position;
				_agent.SetDestination(NavigationTarget.position);
				forceNavPointReroll = true;
				SetMovement(Movement.Running);
				if (CurrentProbe != null)
				{
					CurrentProbe.IsTaken = false;
					CurrentProbe = null;
				}
			}
		}
		else
		{
			OptimalPointNavigation(forceChange: true, stayInPlaceTime: 2f);
			//Player is probably unreachable. Let find new optimal point.
		}
	}

	/// <summary>
	/// toUs isn't normalized before the sideways term is added, so both have the same length, and
	/// the sum is then normalized to 1 unit. With the player 2 units south: (0,0,2) + (-2,0,0)
	/// gives (-0.71, 0, 0.71), a step back and sideways.
	/// </summary>
	public void GoAwayFromPlayer()
	{
		Vector3 toUs = (transform.position - PlayerPosition);
		toUs.y = 0f;

		var wat = Vector3.Cross(toUs, crossVec);
		wat = wat + toUs;

		wat.Normalize();

		NavigationTarget.position = transform.position + wat;
		_agent.SetDestination(NavigationTarget.position);

		if (CurrentProbe != null)
		{
			CurrentProbe.IsTaken = false;
			CurrentProbe = null;
		}
	}

	/// <summary>
	/// Sum of the straight segments between corners. An empty or single-corner path gives 0, which
	/// GetNearestGunPickup can still accept for a pickup within reach.
	/// </summary>
	public static float GetPathLenght(NavMeshPath path)
	{
		float func = 0f;
		for (int i = 0; i < path.corners.Length - 1; i++)
		{
			func = func + (path.corners[i] - path.corners[i + 1]).magnitude;
		}
		return func;
	}

	public LocationPicker LocationPicker = new LocationPicker();

	#endregion



	//Management
	#region Management
	bool reevaluateNextFrame = false;

	/// <summary>
	/// Resets the whole tree at once. Kill and the last child of CoreBT call this; behaviours that
	/// only want a replan use the next-frame variant.
	/// </summary>
	public void ReevaluateBehaviourTree()
	{
		BehaviourTree.Reset();
	}

	public void ReevaluateBehaviourTreeNextFrame()
	{
		reevaluateNextFrame = true;
	}

	/// <summary>
	/// Builds the chosen archetype subtree and swaps it into the leaf tagged "Archetype". Values
	/// the switch doesn't cover keep the Offensive tree built on the first line, and nothing
	/// happens when the tagged leaf isn't found.
	/// </summary>
	public void SetAIArchetype(AIArchetypeSelector aiArchetype)
	{
		BriraroAiControllerNode newArchetype = new EnemyOffensiveBT(this);
		switch (aiArchetype)
		{
			case (AIArchetypeSelector.Offensive):
				newArchetype = new EnemyOffensiveBT(this);
				break;
			case (AIArchetypeSelector.OffensiveBrawler):
				newArchetype = new EnemyBrawlerBT(this);
				break;
			case (AIArchetypeSelector.Defensive):
				newArchetype = new EnemyDefensiveBT(this);
				break;
			case (AIArchetypeSelector.Kamper):
				newArchetype = new EnemyCamperBT(this);
				break;
			case (AIArchetypeSelector.KamperBrawler):
				newArchetype = new EnemyCamperBrawlerBT(this);
				break;
			case (AIArchetypeSelector.KamperOffensive):
				newArchetype = new EnemyCamperOffensiveBT(this);
				break;
		}
		Leaf node = BehaviourTree.GetNodeWithTag("Archetype");
		if (node != null)
		{
		    node.Replace(newArchetype);
		}
	}

	/// <summary>
	/// With DoubleStunDoesntKill, the stun hitpoint count starts at 4 instead of 2. After
	/// OnPickupWeapon is raised for the assigned weapon, both the weapon transform and the
	/// animator's stored base pose are set to zero position and identity rotation.
	/// </summary>
	void Start()
	{
		if (GameplayModifiers.CURRENT.DoubleStunDoesntKill)
		{
			stunHitpointCount = 4;
		}

		if (OnPickupWeapon != null)
		{
			OnPickupWeapon(weapon);
			weapon.transform.position = _animator.weaponBasePosition = Vector3.zero;
			weapon.transform.rotation = _animator.weaponBaseRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// The registry and tree are built before the MOCKUP exit, so a mock-up still gets its
	/// NodeCanvas node wired. Agent rotation is turned off because UpdateBodyFocus writes the
	/// transform's yaw itself, and bodyRotation is seeded from the current yaw so the first frame
	/// doesn't snap.
	/// </summary>
	void Awake()
	{
		SetupBehaviours();
		BehaviourTree = new CoreBT(this);

		if (_treeowner != null)
		{
			NodeCanvasBehaviourTree desiredNode = BehaviourTree.GetNodeWithTag("NodeCanvasBehaviourTree") as NodeCanvasBehaviourTree;
			if (desiredNode != null)
			{
				desiredNode.BehaviourTreeOwner = _treeowner;
				desiredNode.Blackboard = _blackboard;
				desiredNode.BehaviourTree = _treeowner.behaviour;
			}
		}

		if (MOCKUP)
		{
			Destroy(this);
			return;
		}

		SetPlayer();
		BriraroAiManager.CURRENT.RegisterController(this);
		NavigationTarget.parent = Folders.AI;
		_agent.updateRotation = false;
		SetBodyFocusToForward();
		bodyRotation = transform.eulerAngles.y;

		if (isActiveAndEnabled)
		{
			DisableBrickMode();
		}

		IsInHitAnim = false;
		IsAiming = false;
		_animator.OnWeaponPickedEvent = OnWeaponPicked;
		LocationPicker.Init();

		if (!useDebugText && DebugTextMesh != null)
		{
			DebugTextMesh.gameObject.SetActive(false);
		}

		// Moving the aim target under Folders.AI keeps it fixed in the world instead of moving
		// with the enemy. OnDestroy removes it explicitly for that reason.
		aimTarget.SetParent(Folders.AI);
	}

	public void SetArmorPreset(string armorPreset)
	{
		gameObject.GetComponentInChildren<BodyMeshCutter>().SetArmorPreset(BriraroAiManager.CURRENT.GetArmorPreset(armorPreset));
	}

	/// <summary>
	/// Once the agent has arrived and cleared its path, speed drops to zero at once instead of
	/// ramping down. In brick mode, Standing or Walking follows the Rigidbody speed, with 0.01 as
	/// the threshold.
	/// </summary>
	void Update()
	{
		if (!IsBrick)
		{
			if (!_agent.pathPending && _agent.isOnNavMesh && _agent.remainingDistance <= _agent.stoppingDistance && !_agent.hasPath)
			{
				SetMovement(Movement.Standing);
				DesiredSpeed = 0f;
				Speed = 0f;
				AccelerationSign = 0f;
				UpdateSpeed();
			}
		}
		else if (GetCurrentVelocity().magnitude < 0.01f)
		{
			SetMovement(Movement.Standing);
		}
		else
		{
			SetMovement(Movement.Walking);
		}

		// Fixed order. The tree runs first, so the requests that behaviours make this frame
		// (alertness, speed, body focus, guard) are applied by the calls after it. CanSeePlayer
		// runs here for its afterglow side effect, and clearing LastDroppedWeapon means
		// GetLastDroppedWeapon only returns a drop made since the previous Update.
		BehaviourTree.Evaluate();
		UpdateAlertness();
		UpdateSpeed();
		UpdateBodyFocus();
		UpdateMovement();
		UpdateGuard();
		CanSeePlayer();
		DynamicCollisionWithPlayer();
		LastDroppedWeapon = null;

		// SetAimTargetForward sets this flag and SetAimTarget clears it, so a forward aim follows
		// the body every frame until some other aim target is set.
		if (keepAimTargetForward)
		{
			SetAimTargetForward();
		}

		if (MainDebug.isDebugActive)
		{
			UpdateDebugTextRotation();
			UpdateDebugTextContent();
			DrawAgentPath();
		}
	}

	/// <summary>
	/// Releases the probe and unregisters before destroying, and destroys the detached
	/// NavigationTarget separately because it no longer sits under this object.
	/// </summary>
	public void Remove()
	{
		ReleaseProbe();
		BriraroAiManager.CURRENT.UnregisterController(this);
		Destroy(gameObject);
		Destroy(NavigationTarget.gameObject);
		Destroy(enemyBody);
	}

	public void InstantAttack()
	{
		weapon.SetAttackReady();
		weapon.Attack(aimTarget.position);
	}

	/// <summary>
	/// The aim targets and LookAtTargetFollower are destroyed explicitly. aimTarget is moved out of
	/// this hierarchy in Awake, so destroying the enemy alone would leave it behind.
	/// </summary>
	void OnDestroy()
	{
		if (animationAimTarget != null)
		{
			Destroy(animationAimTarget.gameObject);
		}
		if (aimTarget != null)
		{
			Destroy(aimTarget.gameObject);
		}
		if (LookAtTargetFollower != null)
		{
			Destroy(LookAtTargetFollower);
		}
	}

	#endregion

	//Head (Sight)
    #region Head

    [Header("Sight")]
    public Transform _lookAtTarget;

    public Transform _eyes;

 	#endregion
	
	#region EnvironmentInteraction

	/// <summary>
	/// Parents the prefab under this enemy and adds a new BehaviourTreeOwner and Blackboard to the
	/// enemy itself. The tagged NodeCanvas node is then pointed at those new components and at the
	/// prefab owner's tree. Each call adds another pair of components.
	/// </summary>
	public void InjectSubTree(string tag, GameObject BTprefab)
	{
		BTprefab.transform.SetParent(gameObject.transform);
		BTprefab.transform.ResetLocalTransform();
		_treeowner = gameObject.AddComponent<BehaviourTreeOwner>();
		_blackboard = gameObject.AddComponent<Blackboard>();
		BehaviourTreeOwner treeOwner = BTprefab.GetComponent<BehaviourTreeOwner>();

		NodeCanvasBehaviourTree desiredNode = BehaviourTree.GetNodeWithTag("NodeCanvasBehaviourTree") as NodeCanvasBehaviourTree;

		if (desiredNode != null)
		{
			desiredNode.BehaviourTreeOwner = _treeowner;
			desiredNode.Blackboard = _blackboard;
			desiredNode.BehaviourTree = treeOwner.behaviour;
		}

	}

	/// <summary>
	/// Stun calls this, so a scripted NodeCanvas sequence doesn't outlast a stun. The tree is reset
	/// afterwards so that evaluation starts again from the root.
	/// </summary>
	public void ResetScriptSubTree()
	{
		NodeCanvasBehaviourTree desiredNode = BehaviourTree.GetNodeWithTag("NodeCanvasBehaviourTree") as NodeCanvasBehaviourTree;

		if (desiredNode != null)
		{
			desiredNode.Remove();
		}

		BehaviourTree.Reset();
	}

	#endregion

	//Behaviour's condition
	#region Behaviors

	private float AwarenessWaiter = 0f;

	[Header("Awareness")]
	public bool IsAware = false;

	public bool WaitAware;
	/// <summary>
	/// Methods returning NodeCanvas status for use from NodeCanvas graphs. This one stays Running
	/// until CanSeePlayer, afterglow included, reports the player, then makes the enemy aware.
	/// </summary>
	public NodeCanvas.Status WaitUntilSeePlayerBehaviour()
	{
		if (!CanSeePlayer())
			return NodeCanvas.Status.Running;
		IsAware = true;
		return NodeCanvas.Status.Success; 
	}

	/// <summary>
	/// The enemy becomes aware as soon as the player carries no TakedownWeapon in its children. The
	/// method succeeds once IsAware is set by that or by anything else.
	/// </summary>
	public NodeCanvas.Status WaitUntilPlayerPicksWeapon()
	{
		if(Player.GetComponentInChildren<TakedownWeapon>() == null)
		{
			IsAware = true;
		}

		if (!IsAware)
			return NodeCanvas.Status.Running;
		
		return NodeCanvas.Status.Success;
	}

	public NodeCanvas.Status WaitUntilAwareBehaviour()
	{
		if (CanSeePlayer())
			IsAware = true;
		else 
			if (!IsAware)
				return NodeCanvas.Status.Running;
		return NodeCanvas.Status.Success; 
	}

    public bool useDebugText = true;
    [Header("Debug")]
    public TextMesh DebugTextMesh;
    public Transform DebugAgentVelocity;
    public Transform DebugAgentDesiredVelocity;

	public void ClearDebugText()
	{
		if (useDebugText)
			DebugTextMesh.text = string.Empty;
	}

	/// <summary>
	/// Appends upper-cased text on a new line, and only when useDebugText is on.
	/// </summary>
	public void AddDebugTextLine(string msg)
	{
		if (useDebugText)
		{
			if (DebugTextMesh.text.Length > 0)
				DebugTextMesh.text += "\n";
			DebugTextMesh.text += msg.ToUpper();
		}
	}

	public void ShowDebugText(string msg)
	{
		if (useDebugText)
		{
			DebugTextMesh.text = msg.ToUpper();
			DebugTextMesh.color = Color.red;
		}
	}

	public void ShowDebugText(string msg, Color col)
	{
		if (useDebugText)
		{
			DebugTextMesh.text = msg.ToUpper();
			DebugTextMesh.color = col;
		}
	}

	/// <summary>
	/// Looking at the player's position mirrored through the text, 2p minus player, makes the
	/// text's forward axis point straight away from the player.
	/// </summary>
	private void UpdateDebugTextRotation()
	{
		if (useDebugText)
			DebugTextMesh.transform.LookAt(2f * DebugTextMesh.transform.position - GameObject.FindWithTag("Player").transform.position);
	}

	void UpdateDebugTextContent()
	{
		ClearDebugText();
	}

	public bool standStillWhileShooting;
	public bool StandStillWhileShooting()
	{
		return standStillWhileShooting;
	}

	/// <summary>
	/// GetMovementMaxSpeed gives Boost no case, so like Standing it yields a maximum speed of 0.
	/// </summary>
	public enum Movement
	{
		Standing = 0,
		Walking = 1,
		Running = 2,
		Boost = 3,
	}

	public Movement MovementType;
	/// <summary>
	/// Only sets the target speed. UpdateSpeed ramps Speed toward it at Acceleration units per
	/// second over the next frames.
	/// </summary>
	public void SetMovement(Movement movement)
	{
		MovementType = movement;
		SetSpeed(GetMovementMaxSpeed());
	}

	public float GetMovementMaxSpeed()
	{
		float maxSpeed = 0f;
		switch (MovementType)
		{
			case (Movement.Walking):
				maxSpeed = WalkingSpeed;
				break;
			case (Movement.Running):
				maxSpeed = RunningSpeed;
				break;
		}
		return maxSpeed;
	}

	Tweener speedTween;
	
	/// <summary>
	/// Picks the ramp direction only; the duration parameter doesn't enter into it. From Speed 0,
	/// asking for Running with RunningSpeed 5 and Acceleration 1 takes 5 seconds to reach full
	/// speed.
	/// </summary>
	protected void SetSpeed(float speed, float duration = 0.2f)
	{
		DesiredSpeed = speed;
		AccelerationSign = (DesiredSpeed == Speed) ? 0f : ((Speed < DesiredSpeed) ? 1f : -1f);
	}

	//Grounding
	public Vector3 GetGroundPosition(Vector3 position)
	{
		RaycastHit hit;
		if (Physics.Raycast(position + Vector3.up * 0.2f, -Vector3.up, out hit, 15f, groundLayers))
		{
			return hit.point;
		}
		return position - Vector3.up * 1999f;
	}

	public bool IsGrounded(Vector3 position, float margin = 0.1f)
	{
		return Vector3.Distance(GetGroundPosition(position), position) < margin;
	}	
	
	/// <summary>
	/// Releases the probe and makes the current position the destination, so the agent stops in
	/// place.
	/// </summary>
	public void Stop()
	{
		if (CurrentProbe != null)
		{
			CurrentProbe.IsTaken = false;
			CurrentProbe = null;
		}
		NavigationTarget.position = transform.position;
		_agent.SetDestination(NavigationTarget.position);
	}

	protected float crossVecElapsedTime = 0f;
	protected float crossVecSwitchTime = 0f;

	private float elapsedStandingTime;
	private float standingTime;

	/// <summary>
	/// On the first call the switch time is 0, so the direction flips at once. After that it flips
	/// after a random 2 to 5 seconds.
	/// </summary>
	public void UpdateCrossVec()
	{
		crossVecElapsedTime += Time.deltaTime;
		if (crossVecElapsedTime > crossVecSwitchTime)
		{
			crossVecSwitchTime = UnityEngine.Random.Range(crossVecTimeMin, crossVecTimeMax);
			crossVecElapsedTime = 0f;
			crossVec.y = -crossVec.y;
		}
	}

	float GetSpeedModified(float speed)
	{
		float mySpeed = speed;

		if(GameplayModifiers.CURRENT.FasterEnemies)
		{
			mySpeed = mySpeed * 1.2f;
		}

		if (GameplayModifiers.CURRENT.SlowerEnemies)
		{
			mySpeed = mySpeed * 0.75f;
		}

		return mySpeed;
	}

	protected float DesiredSpeed = 0f;
	protected float Speed = 0f;
	/// <summary>
	/// Last nonzero movement velocity, starting as forward. GetBodyFocusPoint uses it to face the
	/// direction of travel when there is no body focus.
	/// </summary>
	Vector3 V = Vector3.forward;

	public Vector3 GetVelocity()
	{
		return V;
	}

	/// <summary>
	/// Moves Speed linearly toward DesiredSpeed and stops exactly on it, never past it. For
	/// example, 2 rising toward 5 with Acceleration 1 over a 0.016 s frame becomes 2.016. In brick
	/// mode only V is updated, from the Rigidbody, and the agent is left alone.
	/// </summary>
	void UpdateSpeed()
	{
		if (!IsBrick)
		{
			if (AccelerationSign > 0f)
			{
				Speed += Acceleration * Time.deltaTime;
				if (Speed >= DesiredSpeed)
				{
					Speed = DesiredSpeed;
					AccelerationSign = 0f;
				}
			}
			else if (AccelerationSign < 0f)
			{
				Speed -= Acceleration * Time.deltaTime;
				if (Speed <= DesiredSpeed)
				{
					Speed = DesiredSpeed;
					AccelerationSign = 0f;
				}
			}
			_agent.speed = Speed;
			if (_agent.velocity != Vector3.zero)
				V = _agent.velocity;
		}
		else if (_rigidbody.velocity != Vector3.zero)
			V = _rigidbody.velocity;
	}

	/// <summary>
	/// Flat velocity as (x, z). In brick mode each axis is clamped to ±WalkingSpeed: a Rigidbody
	/// velocity of (6, 0, -1) with WalkingSpeed 2 gives (2, -1), which caps the animation speed
	/// ratio in UpdateMovement.
	/// </summary>
	public Vector2 GetCurrentVelocity(bool brickModeClamp = false)
	{
		Vector2 v = Vector2.zero;
		if(!IsBrick)
		{
			v.x = _agent.velocity.x;
			v.y = _agent.velocity.z;
		}
		else
		{
			v.x = Mathf.Clamp(_rigidbody.velocity.x, (-WalkingSpeed), WalkingSpeed);
			v.y = Mathf.Clamp(_rigidbody.velocity.z, (-WalkingSpeed), WalkingSpeed);
		}
		return v;
	}

	#endregion


	//Brickmode
	#region Brickmode
	[Header("Brick Mode")]
	public GameObject _brick;
	public Rigidbody _rigidbody;
	public CapsuleCollider _obstruction;
	public bool IsBrick = false;

	/// <summary>
	/// Hands movement to physics. The agent's desired velocity is carried into the Rigidbody before
	/// the agent is disabled, so motion doesn't stop abruptly. The brick object is switched on, and
	/// NavigationTarget is parked at the enemy's position.
	/// </summary>
	public void EnableBrickMode()
	{
		IsBrick = true;
		_rigidbody.isKinematic = false;
		_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

		_rigidbody.velocity = _agent.desiredVelocity;
		_agent.velocity = _rigidbody.velocity;

		_agent.enabled = false;
		_brick.SetActive(true);

		NavigationTarget.position = transform.position;
	}

	/// <summary>
	/// Gives movement back to the agent at a third of the Rigidbody velocity; for example (6,0,0)
	/// becomes (2,0,0). It then turns _direction toward aimTarget by at most 1999 × deltaTime
	/// degrees. Awake, Stun, Kill and UpdateBrickGrounding all call this.
	/// </summary>
	public void DisableBrickMode()
	{
		IsBrick = false;

		if (_agent != null)
		{
			_agent.enabled = true;
			_agent.velocity = _rigidbody.velocity / 3f;
		}

		if (_brick != null)
		{
			_brick.SetActive(false);
			_rigidbody.isKinematic = true;
			_rigidbody.interpolation = RigidbodyInterpolation.None;
		}
		RotateTransformTowards(_direction, aimTarget.position, 1999f, true, false);

	}

	/// <summary>
	/// Within 0.3 units of the ground the enemy snaps onto it. Farther away, or with no ground
	/// under it at all, brick mode ends, a directional death plays along the Rigidbody velocity (or
	/// forward when not in brick mode), and the body is killed.
	/// </summary>
	public void UpdateBrickGrounding()
	{
		Vector3 groundedPosition = GetGroundPosition(transform.position);
		if ((groundedPosition - transform.position).magnitude < 0.3f)
		{
			transform.position = groundedPosition;
		}
		else
		{
			Vector3 dir;

			if (IsBrick)
			{
				dir = _rigidbody.velocity;
			}
			else
			{
				dir = Vector3.forward;
			}

			DisableBrickMode();

			if (_animator != null)
			{
				CommentaryManager.RegisterAction(CommentedAction.tripped);
				_animator.KillDirectional(dir);
			}

			enemyBody.Kill();
		}
	}

	#endregion

	//Body Focus
	#region BodyFocus
	[Header("Body Focus")]
	public Transform _body;
	/// <summary>
	/// Yaw in degrees, owned by UpdateBodyFocus. The transform rotation is rebuilt from it every
	/// frame, so rotating the transform directly is undone at the next Update unless this is set as
	/// well.
	/// </summary>
	private float bodyRotation = 0f;

	public float BodyRotation
	{
		get { return bodyRotation; }
		set { bodyRotation = value; }
	}
	public Transform _direction;
	
	public Transform Body
	{
		get { return _body; }
		set { _body = value; }
	}
	public Transform _bodyFocus;
	public Transform DebugFocusPoint;

	public void SetBodyFocus(Transform t)
	{
		_bodyFocus = t;
	}

	public void SetBodyFocusToPlayer()
	{
		SetBodyFocus(Player);

	}
	public void SetBodyFocusToForward()
	{
		SetBodyFocus(null);
		SetAimTargetForward();
	}

	/// <summary>
	/// Turns T by the shortest Euler delta per axis from Magic, scaled down so its length is at
	/// most RotationSpeed × deltaTime degrees. lockXRotation zeroes the pitch after that scaling.
	/// Transform.Rotate applies the delta in local space.
	/// </summary>
	private void RotateTransformTowards(Transform T, Vector3 target, float RotationSpeed, bool ignoreVerticalRotation = false, bool lockXRotation = false)
	{
		Vector3 dir = (target - T.transform.position).normalized;

		var targetRotation = Quaternion.LookRotation(dir, Vector3.up).eulerAngles;
		var rot = RotationSpeed * Time.deltaTime;
		var delta = Magic(T.rotation.eulerAngles, targetRotation);

		if (delta.magnitude > rot)
		{
			delta = delta.normalized * rot;
		}
		if (lockXRotation)
		{
			delta.x = 0f;
		}
		T.Rotate(delta);
	}

	/** Skewed delta
	 * @param {Vector3} from - Starting vector
	 * @param {Vector3} to - Target vector
	 * @returns {Vector3} - Delta skewed for all 3 axes
	 */
	public Vector3 Magic(Vector3 from, Vector3 to)
	{
		if (to.x > 360)
			to.x = to.x % 360f;
		if (to.y > 360)
			to.y = to.y % 360f;
		if (to.z > 360)
			to.z = to.z % 360f;
		var delta = to - from;
		var num1 = (delta.x > 0) ? delta.x : -delta.x;
		if (num1 > 180)
			delta.x = (delta.x > 0) ? -(360 - num1) : 360 - num1;
		var num2 = (delta.y > 0) ? delta.y : -delta.y;
		if (num2 > 180)
			delta.y = (delta.y > 0) ? -(360 - num2) : 360 - num2;
		var num3 = (delta.z > 0) ? delta.z : -delta.z;
		if (num3 > 180)
			delta.z = (delta.z > 0) ? -(360 - num3) : 360 - num3;
		return delta;
	}	
	
	public Quaternion GetBodyRotation()
	{
		return Body.rotation;
	}

	public Vector3 GetBodyPosition()
	{
		return transform.position;
	}

	public Quaternion GetHeadRotation()
	{
		return _eyes.rotation;
	}

	/// <summary>
	/// Without a focus target, it returns a point 5 units along the last movement. A stationary
	/// agent uses transform.forward and stores it in V; in brick mode with no velocity, the
	/// previous V is kept. Every call writes DebugFocusPoint, so that transform must be assigned.
	/// </summary>
	public Vector3 GetBodyFocusPoint()
	{
		Vector3 focusPoint;
		if (_bodyFocus == null)
		{
			if (!IsBrick)
			{
				V = (_agent.velocity != Vector3.zero) ? _agent.velocity : transform.forward;
			}
			else
			{
				if (_rigidbody.velocity != Vector3.zero)
					V = _rigidbody.velocity;
			}

			if (V.magnitude != 0f)
				focusPoint = transform.position + (V.normalized * 5f);
			else
				focusPoint = transform.position + transform.forward * 5f;
		}
		else
		{
			focusPoint = _bodyFocus.position;
		}


		DebugFocusPoint.position = focusPoint;
		return focusPoint;
	}

	/// <summary>
	/// Turns only while moving faster than 0.01 and not in brick mode. The step is
	/// BodyRotationSpeed × deltaTime, limited to the remaining delta so it never overshoots. At 90
	/// degrees per second and a 0.1 s frame the step is 9 degrees; with only 5 degrees to go it is
	/// 5.
	/// </summary>
	public void UpdateBodyFocus()
	{
		Vector2 v = GetCurrentVelocity();
		if (v.magnitude > 0.01f && !IsBrick)
		{
			var dir = (GetBodyFocusPoint() - transform.position).normalized;
			var quat = Quaternion.LookRotation(dir, Vector3.up).eulerAngles;
			var delta = Magic(new Vector3(0, bodyRotation, 0), new Vector3(0, quat.y, 0));

			float deltaSign = Mathf.Sign(delta.y);
			float deltaMagnitude = Mathf.Abs(delta.y);

			bodyRotation += Mathf.Clamp((BodyRotationSpeed * Time.deltaTime), -deltaMagnitude, deltaMagnitude) * deltaSign;
		}

		transform.rotation = Quaternion.Euler(0f, bodyRotation, 0f);
	}

	#endregion


	//Moving Animations
	#region Animations
	private void UpdateMovement()
	{
		Vector2 v = GetCurrentVelocity();
		Vector2 dir = new Vector2();
		dir = (new Vector2(0, 1)); //straigth
		Vector2 localV = new Vector2(transform.forward.x, transform.forward.z);
		Vector2 globalV = v.normalized;
		float angle = Mathf.Atan2(localV.y, localV.x) - Mathf.Atan2(globalV.y, globalV.x);
		float cos = -Mathf.Sin(angle);
		float sin = Mathf.Cos(angle);

		dir = new Vector2((dir.x * sin - dir.y * cos), (dir.y * sin + dir.x * cos)).normalized;

		float minSpeed;
		minSpeed = GetMovementMaxSpeed();
		// Standing (and Boost) has a maximum speed of 0. A neutral direction with speed 0 is sent
		// instead of dividing by zero.
		if(minSpeed == 0f)
		{
			_animator.UpdateMovement(new Vector2(0f,1f), 0f, (int)MovementType);
		}
		else
		{
			_animator.UpdateMovement(new Vector2(dir.x, dir.y), (v.magnitude / minSpeed), (int)MovementType);
		}
	}

	#endregion


	//Sight
	#region Sight

	public float sightDistance = 15f;
	public float SightAngle = 120f;
	/// <summary>
	/// Seconds left during which CanSeePlayer still reports true after losing sight. The far
	/// negative start means nothing counts as seen until the first real sighting.
	/// </summary>
	float _currentCanSeeAfterGlow = -1000.5f;
	public float canSeeAfterGlowTime = 0.5f;
	public float LookSpeed = 360f;

	public LayerMask eyesightLayerMask;

	public GameObject LookAtTargetFollower;

	/// <summary>
	/// Per-target sight results with the time they were taken. Entries are created on first query
	/// and never removed.
	/// </summary>
	Dictionary<Transform, CanSeeCacheData> CanSeeCache = new Dictionary<Transform, CanSeeCacheData>();

	public float CanSeeCacheRefreshTime = 0.25f;

	class CanSeeCacheData
	{
		public Transform Target;
		public bool Value;
		public float Time;

		public CanSeeCacheData(Transform target)
		{
			Target = target;
		}
	}

	enum CanSeeCacheResult
	{
		True,
		False,
		RequiresUpdate
	}

	/// <summary>
	/// Uses the sight cone. A sighting resets the afterglow to canSeeAfterGlowTime, and every call
	/// without one takes deltaTime off it. With the default 0.5 s at 60 frames per second, about 30
	/// frames of true follow the loss of sight when called once per frame.
	/// </summary>
	public bool CanSeePlayer()
	{
		Vector3 playerPos = Player.position;
		NavMeshHit closestHit;
		NavMesh.SamplePosition(Player.position, out closestHit, 15f, 1);
		playerPos = closestHit.position;


		if (CanSeeTarget(Player, false))
		{
			_currentCanSeeAfterGlow = canSeeAfterGlowTime;
			return true;
		}
		else
		{
            _currentCanSeeAfterGlow -= Time.deltaTime;
            return (_currentCanSeeAfterGlow > 0f);
        }
	}

	/// <summary>
	/// Ignores the sight angle. It reads the afterglow but doesn't count it down, so it keeps
	/// reporting true exactly as long as the cone-based CanSeePlayer would.
	/// </summary>
	public bool CanSeePlayer360()
	{
		if (CanSeeTarget(Player, true))
		{
			return true;
		}
		else
		{
			return _currentCanSeeAfterGlow > 0f;
		}
	}

	public void ForceSeePlayer()
	{
		_currentCanSeeAfterGlow = canSeeAfterGlowTime;
	}

	/// <summary>
	/// Sphere-casts with radius 0.2 from the eyes toward the target, up to sightDistance on
	/// eyesightLayerMask, and discards the enemy's own body colliders. The nearest remaining hit
	/// has to be the target's own transform by instance ID, so a hit on a child collider of the
	/// target doesn't count. The result is cached for CanSeeCacheRefreshTime.
	/// </summary>
	public bool CanSeeTarget(Transform target, bool disregardSightAngle)
	{
		bool canSee = false;
		
		var canSeeCacheResult = CheckCanSeeCache(target);
		if (canSeeCacheResult == CanSeeCacheResult.RequiresUpdate)
		{
			var targetDir = target.position - _eyes.position;
			targetDir.Normalize();
			var ray = new Ray(_eyes.position, targetDir);

			List<Collider> nonoColliders = new List<Collider>();
			
			nonoColliders.AddRange(Body.GetComponentsInChildren<Collider>());

			var hits = Physics.SphereCastAll(ray, 0.2f, sightDistance, eyesightLayerMask);
	
			var hitsList = hits.ToList();

			int removed = hitsList.RemoveAll(h => nonoColliders.Any(col => col == h.collider ));
			hits = hitsList.ToArray();

			// SphereCastAll returns its hits in no guaranteed order, so they are sorted to find
			// the nearest blocker.
			Array.Sort(hits, (h1, h2) => h1.distance.CompareTo(h2.distance));

			if (hits.Length == 0)
				canSee = false;
			else
			{
				var hit = hits[0];

				if (hit.collider != null && hit.collider.transform.GetInstanceID() == target.GetInstanceID())
				{
					// Behind the eyes (negative dot product) is rejected first; the angle test
					// against SightAngle covers the remaining directions.
					if (!disregardSightAngle)
					{
						var dotProduct = Vector3.Dot(_eyes.transform.forward, targetDir);
						if (dotProduct < 0f)
						{
							canSee = false;
						}
						else
						{
							var angle = Vector3.Angle(_eyes.transform.forward, targetDir);
							if (angle > SightAngle)
							{
								canSee = false;
							}
							else
							{
								canSee = true;
							}
						}
					}
					else
					{
						canSee = true;
					}
				}
				else
				{
					canSee = false;
				}
			}
			UpdateCanSeeCache(target, canSee);
		}
		else
		{
			canSee = canSeeCacheResult == CanSeeCacheResult.True;
		}

		return canSee;
	}

	/// <summary>
	/// The first query for a target creates an entry with Time 0 and asks for a sight test. After
	/// that, a result younger than CanSeeCacheRefreshTime (0.25 s) is returned as is. The cache is
	/// keyed only by target, so a result computed with or without the sight angle is returned to
	/// both kinds of caller within that window.
	/// </summary>
	CanSeeCacheResult CheckCanSeeCache(Transform target)
	{
		if (!CanSeeCache.ContainsKey(target))
		{
			CanSeeCache[target] = new CanSeeCacheData(target);
			return CanSeeCacheResult.RequiresUpdate;
		}
		else
		{
			var cached = CanSeeCache[target];
			if ((Time.timeSinceLevelLoad - cached.Time) > CanSeeCacheRefreshTime)
			{
				return CanSeeCacheResult.RequiresUpdate;
			}
			else
			{
				return cached.Value ? CanSeeCacheResult.True : CanSeeCacheResult.False;
			}
		}
	}

	void UpdateCanSeeCache(Transform target, bool value)
	{
		CanSeeCacheData cached = null;
		if (!CanSeeCache.ContainsKey(target))
		{
			cached = new CanSeeCacheData(target);
			CanSeeCache[target] = cached;
		}
		else
		{
			cached = CanSeeCache[target];
		}

		cached.Value = value;
		cached.Time = Time.timeSinceLevelLoad;
	}

	/// <summary>
	/// Both methods go to the look-at IK. Behaviours call one of them on entry so the head follows
	/// the player, the pickup or the aim transform, or stops following.
	/// </summary>
	public void StartLookingAt(Transform target)
	{
		_animator.LookAtIK.PushLookAtTarget(target);
	}

	public void StopLooking()
	{
		_animator.LookAtIK.StopLooking();
	}

	private KeepDistanceToPlayerOption keepDistanceToPlayerOption = KeepDistanceToPlayerOption.None;

	enum KeepDistanceToPlayerOption
	{
		None = 0,
		GoAwayFromPlayer = 1,
		GoToPlayer = 2,
		GoAroundPlayer = 3
	}

	public GameObject BehaviourTreePrefab;

    [Header("Behaviours")]
    public Blackboard _blackboard;
    private BriraroAiControllerNode BehaviourTree;
	public BehaviourTreeOwner _treeowner;

	/// <summary>
	/// Flattens both directions and compares the angle between them after converting it with
	/// Rad2Deg. signedAngle is passed out unconverted; callers only use its sign to pick a turn
	/// direction.
	/// </summary>
	public bool PlayerIsInFrontOfEnemy(float maxAngle, out float signedAngle)
	{
		var playerDir = Player.position - transform.position;
		playerDir.y = 0;
		playerDir.Normalize();
				
		var forward = transform.forward;
		forward.y = 0;
		forward.Normalize();

		bool res = false;

		var angle = SHMath.SignedAngle(playerDir, forward);

		if (Mathf.Abs(Mathf.Rad2Deg * angle) <= maxAngle)
		{
			res = true;
		}

		signedAngle = angle;

		return res;
	}

	#endregion

	//Aiming
	#region Aiming

	public bool IsAiming { get; set; }
	[Header("Aiming")]
	public Transform aimTarget;
	public float AimHeight = 1.6f;
	public float MinimumAimDistance = 5.0f;
	public float AimSpeed = 50.0f;
	private Vector3 _CurrentShotSpreadOffset = Vector3.zero;
	public float Spread = 1.0f;
	public Transform animationAimTarget;
	public float stopAimingTime = 0.05f;
	public float predictiveAimingChance = 0.5f;

	float targetRerollWait;
	bool targetNeedsReroll;

	public bool standsStillWhileShooting;
	private Transform aimTransform;
	public AimTarget AimTargetComponent;

	public float weaponSpeedMultiplier = 1f;

	public bool canPickupWeapons = true;

	/// <summary>
	/// Keeps the aim point at least MinimumAimDistance from a spot AimHeight above the feet. With
	/// the defaults, a target 2 units straight ahead of (0, 1.6, 0) is pushed out to 5 units along
	/// the same line. Any explicit aim also cancels the forward-aim mode.
	/// </summary>
	public void SetAimTarget(Vector3 position)
	{
		Vector3 origin = transform.position + new Vector3(0f, AimHeight, 0f);
		Vector3 delta = position - origin;
		if (delta.magnitude < MinimumAimDistance)
		{
			position = origin + delta.normalized * MinimumAimDistance;
		}
		aimTarget.position = position;
		keepAimTargetForward = false;
	}

	protected bool keepAimTargetForward = false;
	protected bool usePredictiveAiming = false;

	/// <summary>
	/// Predictive aiming with a gun leads the player by the bullet's flight time: at 20 units with
	/// projectileSpeed 40 and modifier 1 that is 0.5 s, so a player moving at 4 units per second is
	/// aimed at 2 units ahead. Without a gun the lead is one frame. The current spread offset is
	/// added in every case.
	/// </summary>
	public void SetAimTargetAtPlayer()
	{
		Vector3 estimatedTargetPosition = Vector3.zero;

		if (usePredictiveAiming)
		{
			Vector3 playerVelocity = PlayerController.Instance.GetEstimatedVelocity();
			estimatedTargetPosition = Player.position + playerVelocity * Time.deltaTime;

			GunBriraroAiWeapon gun = weapon as GunBriraroAiWeapon;

			if (gun != null)
			{
				float timeToHit = (Player.position - transform.position).magnitude/(gun.projectileSpeed * GameplayModifiers.CURRENT.GetEnemyBulletSpeedModifier());
				estimatedTargetPosition = Player.position + playerVelocity * timeToHit;
			}
		}
		else
		{
			estimatedTargetPosition = Player.position;
		}
		SetAimTarget(estimatedTargetPosition + _CurrentShotSpreadOffset);
	}

	public void SetAimTargetSlightlyBelowPlayer()
	{
		var playerPos = Player.position;
		playerPos.y -= 0.1f;
		SetAimTarget(playerPos);
	}


	/// <summary>
	/// Aims 10 units ahead and sets the flag, so Update aims forward again every frame until
	/// another aim is set.
	/// </summary>
	public void SetAimTargetForward()
	{
		SetAimTarget(transform.position + transform.forward * 10);
		keepAimTargetForward = true;
	}

    /// <summary>
    /// A random point within a sphere of radius 0.3 × Spread, lowered by 0.1 × Spread. With Spread
    /// 1 the shot lands up to 0.3 units off a point 0.1 below the aim.
    /// </summary>
    private void RerollShotSpreadOffset()
    {
        _CurrentShotSpreadOffset = Vector3.zero;
        _CurrentShotSpreadOffset += UnityEngine.Random.insideUnitSphere * Spread * 0.3f;
        _CurrentShotSpreadOffset += Vector3.up * -0.1f * Spread;
    }

	private Vector3 GetTargetPredictedPosition(Vector3 targetPosition, Vector3 targetVelocity, 
		Vector3 shootingPosition, float projectileSpeed, float shootDelay)
	{
		float timeToHit = ((targetPosition - shootingPosition).magnitude / projectileSpeed) + shootDelay;
		Vector3 predictedTargetPosition = targetPosition + targetVelocity * timeToHit;
		return predictedTargetPosition;
	}

	/// <summary>
	/// After RerollTarget this blocks attacks for 0.05 s. Then it rerolls the spread, refreshes the
	/// aim and rolls predictive aiming with chance predictiveAimingChance. It still returns false
	/// on the frame the reroll finishes, so firing resumes on the next frame.
	/// </summary>
	public bool UpdateTargetReroll()
	{
		if (targetNeedsReroll)
		{
			targetRerollWait -= Time.deltaTime;
			if (targetRerollWait < 0f)
			{
                RerollShotSpreadOffset();
				RefreshAimTarget();
				targetNeedsReroll = false;
				usePredictiveAiming = UnityEngine.Random.value < predictiveAimingChance;
			}
			return false; //enemy should not attack
		}
		else
		{
			return true; //enemy should attack
		}
	}

	public float GetAngleBetweenArmAndTarget()
	{
		return 0f;
	}

	/// <summary>
	/// Called after every shot in GunAttack, so spread and predictive aiming change from shot to
	/// shot.
	/// </summary>
	public void RerollTarget()
	{
		targetNeedsReroll = true;
		targetRerollWait = 0.05f;
	}

	public void Aim()
	{
		IsAiming = true;
	}

	/// <summary>
	/// Turns the direction, body and eyes toward the target at up to 1999 degrees per second each,
	/// and forces the animator's aim, so a scripted shot doesn't have to wait for the usual
	/// rotation.
	/// </summary>
	public void InstantAimAtTarget(GameObject target)
	{
		weapon.ForceMaxWeaponAlertness();
		SetAimTarget(target.transform.position);
		RotateTransformTowards(_direction, aimTarget.position, 1999f, true, false);
		RotateTransformTowards(Body, aimTarget.position, 1999f, true, false);
		RotateTransformTowards(_eyes, aimTarget.position + new Vector3(0f,0f,0f), 1999f, false, false);
		_animator.ForceAimTarget(target.transform.position);
	}

	public void SetAimTargetAt(Vector3 position)
	{
		SetAimTarget(position);
	}

	public void RefreshAimTarget()
	{
		SetAimTargetAtPlayer();
	}

	/// <summary>
	/// For guns, a groundLayers raycast from the eyes to the bullet spawn point checks that
	/// geometry doesn't separate them. A blocked line also ends the sight afterglow, so the
	/// 360-degree check has to see the player directly again. Non-gun weapons always pass.
	/// </summary>
	public bool isWeaponInRightPosition()
	{
		GunBriraroAiWeapon gun = weapon.GetComponent<GunBriraroAiWeapon>();
		if (gun != null) {
			bool boo = Physics.Raycast (_eyes.position, gun.bulletSpawnPoint.transform.position 
				- _eyes.position, (gun.bulletSpawnPoint.transform.position - _eyes.position).magnitude,
				groundLayers.value);
			if (boo)
				_currentCanSeeAfterGlow = -1f;
			return !boo;
		}
		return true;
	}

	#endregion

	//Equipment
	#region Equipment Guns
	[Header("Weapon")]
	public BriraroAiWeapon weapon;
	public bool dropsEmptyWeapon;

	public bool HasGunWeapon()
	{
		return weapon is GunBriraroAiWeapon;
	}

	#endregion
	
	//Attack
	#region Attack
	
	public void RemoveWeapon()
	{
		if(weapon != null)
		{
			weapon.gameObject.ReleaseRecorders();
			Destroy(weapon.gameObject);
		}
	}

	GameObject LastDroppedWeapon;

	public GameObject GetLastDroppedWeapon()
	{
		return LastDroppedWeapon;
	}

	/// <summary>
	/// Civilian weapons are never dropped, and fists are kept, but OnDropWeapon is raised in every
	/// case except the civilian one, possibly with a null weapon. A dropped gun or katana becomes a
	/// pickup, can stay attached to the enemy's body part for a time chosen by stun and weapon
	/// type, and the enemy falls back to fists when removeFromTree is set.
	/// </summary>
	public void DropWeapon(bool removeFromTree = true, bool stun = false, bool attachToEnemy = true)
	{
		if (weapon is CivilianBriraroAiWeapon)
		{
			return;
		}

		if (weapon != null && !(weapon is MeleeBriraroAiWeapon))
		{
			LastDroppedWeapon = weapon.Drop(_direction.forward, _animator.transform.GetInstanceID());
			GunPickup pickup = LastDroppedWeapon.GetComponent<GunPickup>();
			if (pickup != null)
			{
				if (dropsEmptyWeapon)
				{
					pickup.ammoCount = 0;
				}
				if (attachToEnemy)
				{
					BriraroAiBodyPart bodyPart = weapon.GetComponentInParent<BriraroAiBodyPart>();
					// The pickup is attached only when the body part's mesh is still drawn.
					if (bodyPart.BodyPartMeshCutter != null && bodyPart.BodyPartMeshCutter.GetComponent<SkinnedMeshRenderer>().enabled)
					{
						pickup.AttachToEnemy(weapon.transform.parent, weapon.transform.position, weapon.transform.rotation, stun ? (weapon is KatanaBriraroAiWeapon ? 0.05f : 0.085f) : (weapon is KatanaBriraroAiWeapon ? 0.001f : 0.35f), false);
						if (stun)
						{
							pickup.OverrideDetachVelocity = true;
							// Stun throws the weapon: the direction is the body's forward with its
							// vertical part set to 0.75, then normalized, and the speed is random
							// from 3.5 to 7. Forward (0,0,1) becomes (0, 0.6, 0.8), and at speed 5
							// the velocity is (0, 3, 4). The spin is random around a
							// vertical-plane axis at 10.
							Vector3 angularv = UnityEngine.Random.onUnitSphere;
							angularv.z = 0;
							angularv.Normalize();
							pickup.DetachAngularVelocityOverride = angularv * 10f;
							pickup.DetachVelocityOverride = Body.forward;
							pickup.DetachVelocityOverride = new Vector3(pickup.DetachVelocityOverride.x, 0.75f, pickup.DetachVelocityOverride.z).normalized;
							pickup.DetachVelocityOverride *= UnityEngine.Random.Range(3.5f, 7f);
						}
					}
				}
			}
			RemoveWeapon();

			if (removeFromTree)
			{
				PickupWeapon(MeleeWeaponPrefab);

			}
		}

		if(OnDropWeapon != null)
		{
			OnDropWeapon(LastDroppedWeapon);
		}
		
	}

	public void GoldifyBullets()
	{
		Bullet[] bullets = GameObject.FindObjectsOfType<Bullet>();
		foreach (var b in bullets)
		{
			b.GetComponent<MeshRenderer>().material = GlobalShaderValueControl.Instance.GoldenBulletMaterial;
		}
	}

	/// <summary>
	/// Detaches every pickup still attached to this enemy's hierarchy.
	/// </summary>
	public void InstantDetachPickups()
	{
		GunPickup[] pickups = GetComponentsInChildren<GunPickup>();
		for (int i = 0; i < pickups.Length; i++)
		{
			if (pickups[i].IsAttachedToEnemy)
			{
				pickups[i].DetachFromEnemy();
			}
		}
	}


	[Header("Weapon Prefabs")]
	public GameObject PistolWeaponPrefab;
	public GameObject MeleeWeaponPrefab;
	public GameObject MeleeWWeaponPrefab;
	public GameObject KatanaWeaponPrefab;
	public GameObject ShotGunWeaponPrefab;
	public GameObject MachineGunWeaponPrefab;
	public GameObject CivilianWeaponPrefab;

	/// <summary>
	/// Replaces the current weapon with a new instance of the prefab. The weapon's pose is written
	/// both before Setup and after the OnPickupWeapon handlers, so its final pose comes from the
	/// pickup when one is given and from the enemy's position otherwise. When startRecording is
	/// set, every LanridorThis in the new weapon starts recording.
	/// </summary>
	public void PickupWeapon(GameObject enemyWeaponPrefab, GameObject weaponPickup = null, bool startRecording = true)
	{
		RemoveWeapon();

		GameObject weap = (GameObject)Instantiate(enemyWeaponPrefab);
		
		if (weaponPickup != null)
		{
			weap.transform.position = weaponPickup.transform.position;
			weap.transform.rotation = weaponPickup.transform.rotation;
		}
		else
		{
			// The instance has no parent yet, so its local position is its world position.
			weap.transform.localPosition = transform.position;
			weap.transform.localRotation = Quaternion.identity;
		}

		weapon = weap.gameObject.GetComponent<BriraroAiWeapon>();
		weapon.WeaponSpeedMultiplier = weaponSpeedMultiplier;

		if (AlwaysAlert)
		{
			weapon.ForceMaxWeaponAlertness();
			SetAimTargetAtPlayer();
		}

		weapon.Setup(weaponPickup, this);
		if (OnPickupWeapon != null)
		{
			OnPickupWeapon(weapon);
		}

		if (weaponPickup != null)
		{
			weapon.transform.position = weaponPickup.transform.position;
			weapon.transform.rotation = weaponPickup.transform.rotation;
		}
		else
		{
			weapon.transform.position = transform.position;
			weapon.transform.rotation = Quaternion.identity;
		}

		if (startRecording)
		{
			LanridorThis[] recorders = weapon.GetComponentsInChildren<LanridorThis>();
			for (int recor = 0; recor < recorders.Length; recor++)
			{
				recorders[recor].StartRecording();
			}
		}
	}



	[Header("Weapon Picking")]
	public GameObject gunToPickup;
	Vector3 gunToPickupPrevPosition = Vector3.zero;
	bool WantsPickup = true;
	float grabTimer;
	bool weaponPicked = false;
	public Transform _meleeWeaponSocket;

	/// <summary>
	/// Works only while the pickup's GunPickup is enabled. It equips the pickup's enemyGunPrefab at
	/// the pickup's pose, then deactivates, releases and destroys the pickup object. The return
	/// value says whether that happened.
	/// </summary>
	public bool PickupWeaponPickup(GameObject weaponPickup)
	{
		bool WeaponWasPicked = false;
		if (weaponPickup.GetComponent<GunPickup>().isActiveAndEnabled)
		{
			Rigidbody rb = weaponPickup.GetComponent<Rigidbody>();
			if (rb != null)
			{
				rb.isKinematic = false;
			}
			weaponPickup.gameObject.isStatic = true;
			weaponPickup.GetComponent<GunPickup>().OnEnemyPickup();
			PickupWeapon(weaponPickup.GetComponent<GunPickup>().enemyGunPrefab, weaponPickup);
			weaponPickup.SetActive(false);
			weaponPickup.ReleaseRecorders();
			Destroy(weaponPickup);
			WeaponWasPicked = true;
		}
		return WeaponWasPicked;
	}


	/// <summary>
	/// Re-evaluated on every call, with no early return for an existing target. It reserves the
	/// nearest melee pickup only when its path is under 1.5 units and the player's ground point is
	/// more than 1.5 units away.
	/// </summary>
	public bool WantsPickupCheckBrawler()
	{
		if(!canPickupWeapons)
		{
			gunToPickup = null;
			return false;
		}

		float distanceToPickup = 0f;
		GameObject nearestSimpleMeleeWeaponPickup = GetNearestGunPickup(out distanceToPickup, WeaponPickupMask.MeleeWeapon);
		if (nearestSimpleMeleeWeaponPickup != null && Vector3.Distance(GetGroundPosition(Player.position), transform.position) > 1.5f && distanceToPickup < 1.5f)
		{
			gunToPickup = nearestSimpleMeleeWeaponPickup;
			gunToPickup.GetComponent<GunPickup>().IsReserved = true;
			return true;
		}
		else
		{
			gunToPickup = null;
			return false;
		}
	}

	/// <summary>
	/// Keeps an existing target. Otherwise it takes the nearest reachable pickup of any kind, but
	/// only when that pickup is closer in a straight line than the player's ground point: a pickup
	/// 4 units away with the player 6 away is taken, and with the player 3 away it isn't.
	/// </summary>
	public bool WantsPickupCheck()
	{

		if (!canPickupWeapons)
		{
			gunToPickup = null;
			return false;
		}

		if (gunToPickup != null)
			return true;

		GameObject nearestSimpleMeleeWeaponPickup = GetNearestGunPickup(WeaponPickupMask.All);
		
		if (nearestSimpleMeleeWeaponPickup != null && Vector3.Distance(nearestSimpleMeleeWeaponPickup.transform.position, transform.position) < Vector3.Distance(GetGroundPosition(Player.position), transform.position))
		{
			gunToPickup = nearestSimpleMeleeWeaponPickup;
			gunToPickup.GetComponent<GunPickup>().IsReserved = true;
			return true;
		}
		else
		{
			gunToPickup = null;
			return false;
		}
	}

	/// <summary>
	/// Gun-only and melee-only variants reserve the nearest matching pickup with no distance
	/// comparison against the player.
	/// </summary>
	public bool WantsPickupGunCheck()
	{
		if (!canPickupWeapons)
		{
			gunToPickup = null;
			return false;
		}
		
		if (gunToPickup != null)
			return true;
		
		gunToPickup = GetNearestGunPickup(WeaponPickupMask.Gun);
		
		if (gunToPickup != null)
			gunToPickup.GetComponent<GunPickup>().IsReserved = true;

		return gunToPickup != null;
	}

	public bool WantsPickupMeleeWeaponCheck()
	{
		if (!canPickupWeapons)
		{
			gunToPickup = null;
			return false;
		}
		
		if (gunToPickup != null)
			return true;
		
		gunToPickup = GetNearestGunPickup(WeaponPickupMask.MeleeWeapon);
		
		if (gunToPickup != null)
			gunToPickup.GetComponent<GunPickup>().IsReserved = true;

		return gunToPickup != null;
	}

	public bool WantsPickupClosestMeleeWeaponCheck()
	{
		if (!canPickupWeapons)
		{
			gunToPickup = null;
			return false;
		}

		if (gunToPickup != null)
			return true;

		GameObject nearestSimpleMeleeWeaponPickup = GetNearestGunPickup(WeaponPickupMask.MeleeWeapon);

		if (nearestSimpleMeleeWeaponPickup != null && Vector3.Distance(nearestSimpleMeleeWeaponPickup.transform.position, transform.position) < Vector3.Distance(GetGroundPosition(Player.position), transform.position))
		{
			gunToPickup = nearestSimpleMeleeWeaponPickup;
			gunToPickup.GetComponent<GunPickup>().IsReserved = true;
			return true;
		}
		else
		{
			gunToPickup = null;
			return false;
		}

	}

	public enum WeaponPickupMask
	{
		All,
		MeleeWeapon,
		Gun
	}

	/// <summary>
	/// Overload for callers that don't need the distance.
	/// </summary>
	public GameObject GetNearestGunPickup(WeaponPickupMask weaponPickupMask = WeaponPickupMask.All)
	{
		float distance = 0f;
		return GetNearestGunPickup(out distance, weaponPickupMask);
	}

	/// <summary>
	/// Scans the direct children of Folders.Pickups. It skips used, enemy-unpickable, reserved and
	/// inactive pickups, those moving faster than 3 units per second, and those the mask excludes,
	/// then keeps the shortest agent path. When nothing qualifies, distance comes back as
	/// float.MaxValue and the result is null.
	/// </summary>
	public GameObject GetNearestGunPickup(out float distance, WeaponPickupMask weaponPickupMask)
	{
		Transform nearestPickup = null;
		Vector3 position = transform.position;
		Transform m_Weapons = Folders.Pickups;
		float candidateGunDist = float.MaxValue;

		foreach (Transform t in m_Weapons)
		{
			GunPickup pickup = t.gameObject.GetComponent<GunPickup>();
			if (pickup != null)
			{
				if (pickup.isActiveAndEnabled && pickup.enemyGunPrefab != null)
				{
					if (pickup.used)
						continue;
					if (pickup.unpickableByEnemy)
						continue;
					if (pickup.IsReserved)
						continue;
					if (!t.gameObject.activeSelf)
						continue;
					if (t.gameObject.GetComponent<Rigidbody>().velocity.magnitude > 3f)
						continue;
					if (weaponPickupMask == WeaponPickupMask.MeleeWeapon && t.gameObject.GetComponent<SimpleMeleeWeaponPickup>() == null)
						continue;
					if (weaponPickupMask == WeaponPickupMask.Gun && t.gameObject.GetComponent<SimpleMeleeWeaponPickup>() != null)
						continue;

					NavMeshPath path = new NavMeshPath();
					_agent.CalculatePath(t.position, path);
					bool navPathValid = (path.status == NavMeshPathStatus.PathComplete);
					distance = GetPathLenght(path);
					// An incomplete path still counts when the pickup is within 1 unit of a point
					// 1 unit above the feet, which covers pickups already in arm's reach. The
					// distance compared is then the length of the partial path.
					if (!navPathValid)
					{
						Vector3 pos = transform.position;
						pos.y += 1;
						if (Vector3.Distance(pos, t.position) <= 1f)
						{
							navPathValid = true;
						}
					}
					if (distance < candidateGunDist && navPathValid)
					{
						candidateGunDist = distance;
						nearestPickup = t;
					}
				}
			}
		}
		distance = candidateGunDist;
		if (nearestPickup != null)
			return nearestPickup.gameObject;
		else
			return null;
	}

	/// <summary>
	/// Assigned as the animator's weapon-picked event in Awake. Setting weaponPicked is what lets
	/// the pickup behaviour return Success on its next tick.
	/// </summary>
	void OnWeaponPicked()
	{
		PickupWeaponPickup(gunToPickup);
		weaponPicked = true;
	}

	#endregion
	
	//Special attack
	#region MeleeAttack
	[Header("Melee Combat")]
	public float MinimumDistanceToPlayer = 10.0f;
	public float MinimumMeleeDistanceToPlayer = 3.0f;
	public float MeleeAttackDistance = 1.0f;
	public float MeleeGunAttackDistance = 1.0f;

	/// <summary>
	/// "Melee" here means fists (MeleeBriraroAiWeapon); HasMeleeWeapon means a katana. The
	/// archetype trees branch on these two tests plus HasGunWeapon.
	/// </summary>
	public bool IsMelee()
	{
		return weapon is MeleeBriraroAiWeapon;
	}

	public bool HasMeleeWeapon()
	{
		return weapon is KatanaBriraroAiWeapon;
	}

	public bool IsPlayerInMeleeDistance()
	{
		return GetDistanceToPlayer() < MeleeAttackDistance;
	}

	public GameObject GoombaTakedownParticles;

	/// <summary>
	/// Uses floor-plane distance only, so height differences don't matter for the switch to the
	/// close-range gun attack.
	/// </summary>
	public bool IsPlayerInMeleeGunattackDistance()
	{
		Vector3 pos = transform.position;
		Vector3 playerPos = Player.position;
		pos.y = 0f;
		playerPos.y = 0f;

		float playerDistanceFlat = Vector3.Distance(pos, playerPos);

		return playerDistanceFlat < MeleeGunAttackDistance;
	}

	public float AwarenessWaitTime = 0.2f;
	private bool chasePlayer = false;

	/// <summary>
	/// Latches true once the player comes within MinimumMeleeDistanceToPlayer, and Stun also sets
	/// it. Nothing in this class sets it back to false.
	/// </summary>
	public bool ChasePlayerCheck()
	{
		if (!chasePlayer)
		{
			chasePlayer = Vector3.Distance(transform.position, Player.position) < MinimumMeleeDistanceToPlayer;
		}
		return chasePlayer;
	}

	/// <summary>
	/// WaitAware makes the enemy aware at once. Otherwise a sight test runs once every
	/// AwarenessWaitTime (0.2 s by default) and succeeds 90% of the time while CanSeePlayer is
	/// true. IsAware stays true until code such as the melee kill paths clears it.
	/// </summary>
	public bool AwarenessCheck()
	{
		if (WaitAware)
		{
			IsAware = true;
		}
		else
		{
			AwarenessWaiter -= Time.deltaTime;
			if (AwarenessWaiter < 0f)
			{
				if (UnityEngine.Random.value > 0.1f && CanSeePlayer())
				{
					IsAware = true;
				}
				AwarenessWaiter = AwarenessWaitTime;
			}
		}
		return IsAware;
	}

	public bool IsAwareCheck()
	{
		return IsAware;
	}

	#endregion

	//Alertness
	#region Alertness

	[Header("Alertness")]
	int AlertnessRising = 0;
	public bool AlwaysAlert = false;

	/// <summary>
	/// Alertness requests last one frame. UpdateAlertness applies the latest one and clears it, so
	/// behaviours call these every tick to keep the weapon up or down, and when both are called in
	/// one frame the later call wins.
	/// </summary>
	public void WeaponPrepare() // Rising
	{
		AlertnessRising = 1;
	}

	public void WeaponLower() // Lowering
	{
		AlertnessRising = -1;
	}

	void UpdateAlertness()
	{
		if (AlwaysAlert)
		{
			weapon.SetFullyAlerted();
		}

		if (AlertnessRising == 1)
		{
			weapon.SetWeaponAlertness(true);
		}
		else if (AlertnessRising == -1)
		{
			weapon.SetWeaponAlertness(false);
		}
		AlertnessRising = 0;
	}

	public void ForceMaxWeaponAlertness()
	{
		weapon.ForceMaxWeaponAlertness();
	}

	public void ForceMinWeaponAlertness()
	{
		weapon.ForceMinWeaponAlertness();
	}

	#endregion

	//Guard
	#region Guard
	bool guard;

	[Header("Guard")]
	public float guardDistance = 5f;

	/// <summary>
	/// Hysteresis: guard turns on under guardDistance, off beyond 1.2 times it, and is left as it
	/// was in between. With the default 5, the pose holds from 5 to 6 units.
	/// </summary>
	void UpdateGuard()
	{
		if (guard)
		{
			Vector3 pos = transform.position;
			Vector3 playerPos = Player.position;
			pos.y = 0f;
			playerPos.y = 0f;
			float distance = Vector3.Distance(pos, playerPos);

			if (distance < guardDistance)
			{
				_animator.Guard = true;
			}
			else if (distance > guardDistance * 1.2f)
			{
				_animator.Guard = false;
			}
		}
		else
		{
			_animator.Guard = false;
		}
	}

	#endregion

	//Camping

	#region Camping
	[Header("Camping")]
	BriraroAiCampingPoint currentCampingPoint;

	/// <summary>
	/// Claims nothing and releases any probe. It targets the closest camping point that
	/// AIEnvironment returns; within 0.2 units the enemy stays where it is. With no point found,
	/// the destination is left unchanged.
	/// </summary>
	public void CampingPointNavigation()
	{
		if(CurrentProbe != null)
		{
			CurrentProbe.IsTaken = false;
			CurrentProbe = null;
		}
	
		float distToPoint = 0f;
		
		currentCampingPoint = AIEnvironment.Instance.GetClosestCampingPoint(transform.position, out distToPoint);

		if(currentCampingPoint != null)
		{
			if(distToPoint < 0.2f)
			{
				NavigationTarget.position = transform.position;
				_agent.SetDestination(NavigationTarget.position);
			}
			else
			{
				NavigationTarget.position = currentCampingPoint.Position;
				_agent.SetDestination(NavigationTarget.position);
			}
		}
	}

	[Header("Civilian")]
	public Material CivilianMaterial;
	public bool MakeCivilianOnStun = false;

	/// <summary>
	/// Fists aren't dropped, so for a fist enemy the civilian weapon simply replaces the fists.
	/// </summary>
	public void MakeCivilian()
	{
		DropWeapon(true, false, true);
		PickupWeapon(CivilianWeaponPrefab);
	}

	public bool IsCivilian()
	{
		return weapon is CivilianBriraroAiWeapon;
	}

	#endregion

	//Stunning
	#region Stunning

	[Header("Stun")]
	public bool unstunable;
	
	/// <summary>
	/// Positive while stunned; IsStunned tests only its sign. StunnedBehaviour counts it down, and
	/// both its exit and EndStun set it to -1.
	/// </summary>
	private float StunTimer = -1999f;

	public float StunTime = 2f;
	public Vector3 stunDestination;
	public float StunWalkSpeed = 3f;

	int stunHitpointCount = 2;

	private Vector3 frozenDirection = Vector3.forward;

	/// <summary>
	/// Always marks the recorder frame, alerts other AI within 6 units and picks the next stun
	/// animation. On the first stun it releases the probe, clears the scripted subtree, picks a
	/// random flat direction 100 units out, enters brick mode, raises OnStun, latches the chase and
	/// throws the weapon. Stunning an already stunned enemy only refreshes the timer.
	/// </summary>
	public void Stun()
	{
		BralarixRecorder.Current.MarkCurrentFrameForSlowdownEvent(LanridorSlowdownEvent.Stun, true);	

		BriraroAiManager.CURRENT.AlertInRadius(transform.position, 6f, 0f, 0f);

		if (!IsDead && !unstunable)
		{
			if (!IsStunned())
			{
				ReleaseProbe();
				SetMovement(Movement.Standing);
				DisableBrickMode();
				ResetScriptSubTree();
				Vector2 rnd = UnityEngine.Random.insideUnitCircle;
				// The Rigidbody velocity toward this point is applied later, in
				// StunnedBehaviour.OnEnter, on the next tree evaluation.
				stunDestination = transform.position + new Vector3(rnd.x, 0f, rnd.y) * 100f;
				frozenDirection = (stunDestination - transform.position).normalized;

				EnableBrickMode();

				if (!(weapon is MeleeBriraroAiWeapon) && !(weapon is KatanaBriraroAiWeapon))
				{
					_animator.GunfightLayerBlend.ValueScale = _animator.GunFightLayerWeight;
					_animator.GunfightLayerBlend.Play();
				}

				OnStun();
				chasePlayer = true;

				if (weapon is MeleeBriraroAiWeapon && MakeCivilianOnStun)
				{
					MakeCivilian();
				}

				DropWeapon(true, true, true);
			}

			float changedStunTime = 1f;

			// ShortEnemyStun is checked last and wins when both modifiers are set: with StunTime 2
			// the timer becomes 1 second, while LongEnemyStun alone gives 4.
			if (GameplayModifiers.CURRENT.LongEnemyStun)
			{
				changedStunTime = 2f;
			}

			if(GameplayModifiers.CURRENT.ShortEnemyStun)
			{
				changedStunTime = 0.5f;
			}

			StunTimer = StunTime * changedStunTime;
			AnalProbe.ActionListBuilder.Append("s");
		}
		_animator.SetNextStunAnim();
	}

	/// <summary>
	/// Replaces the random destination with one 100 units along the given direction. It is
	/// converted as a vector into local space, and the sideways part is zeroed when it points
	/// backward, then converted back. Stun has only enabled brick mode by now, so the new
	/// destination is used when StunnedBehaviour enters.
	/// </summary>
	public void Stun(Vector3 direction)
	{
		Stun();

		stunDestination = gameObject.transform.position + direction.normalized * 100f;
		var localStunDest = gameObject.transform.InverseTransformVector(stunDestination);
		if (localStunDest.z < 0f)
		{
			localStunDest.x = 0f;
		}
		stunDestination = gameObject.transform.TransformVector(localStunDest);
	}

	float GetStunProgress()
	{
		return Mathf.Clamp(StunTimer / StunTime, 0f, 1f);
	}

	private Transform HackerLookAt;
	private Vector3 HackerEuler = Vector3.zero;

	public bool IsStunned()
	{
		return StunTimer > 0f;
	}

	public void EndStun()
	{
		StunTimer = -1f;
		DisableBrickMode();
		OnStunEnd();
	}
	#endregion

	//BriraroAi death
	#region Death
	[Header("Dead")]
	public bool IsDead = false;

	public bool DeathInevitable = false;

	public float NotDeadlyTimer = 0f;

	public GameObject ghostPrefab;

	/// <summary>
	/// Order matters: leaving brick mode and dropping the weapon, without the fist fallback, come
	/// before the tree reset and unregistration. Destroy is deferred by Unity, so the ghost can
	/// still be placed at this transform's position afterwards. The weapon that fired the bullet is
	/// told of the kill, and OnKill is raised last.
	/// </summary>
	public void Kill(Bullet bullet = null)
	{
		IsDead = true;
		ReleaseProbe();
		DisableBrickMode();
		DropWeapon(false, false, true);
		ReevaluateBehaviourTree();
		BriraroAiManager.CURRENT.UnregisterController(this);

		BriraroAiManager.CURRENT.AlertInRadius(transform.position + new Vector3(0f, 1.4f, 0f), 10f, 0.25f, 5f);

		if (_treeowner != null)
		{
			_treeowner.StopBehaviour();
			_treeowner.StopAllCoroutines();
		}

		Destroy(gameObject);
		Destroy(NavigationTarget.gameObject);

		Instantiate(ghostPrefab, transform.position, Quaternion.identity);

		if(currentCampingPoint != null)
		{
			currentCampingPoint.Checked = false;
		}

		AnalProbe.ActionListBuilder.Append("k");

		if (bullet != null)
		{
			var weapon = bullet.Weapon;
			if (weapon != null)
			{
				weapon.ReportKill(bullet.ShotId);
			}
		}

        if(OnKill != null)
        {
            OnKill();
        }
	}

	public void Knee()
	{
		_animator.animator.SetTrigger("Knee");
	}


	/// <summary>
	/// Pushes the player out of the enemy's obstruction capsule on the floor plane. A push of
	/// radius minus distance (0.3 for radius 0.5 at distance 0.2) leaves them exactly at the
	/// radius. When Environment geometry lies along that push, the enemy moves back instead.
	/// </summary>
	void DynamicCollisionWithPlayer()
	{
		Vector3 pos = transform.position;
		Vector3 playerPos = Player.position;

		float heightDifference = Mathf.Abs(playerPos.y - pos.y);

		pos.y = 0f;
		playerPos.y = 0f;

		float distance = Vector3.Distance(pos, playerPos);

		if (heightDifference < _obstruction.height && distance < _obstruction.radius)
		{
			// Inside half the radius while the player is falling, the head's jumped-on reaction
			// runs, particles spawn and the jump-kill counter rises.
			if (distance < _obstruction.radius * 0.5f)
			{
				var speed = PlayerActions.CURRENT.GetComponent<CharacterController>().velocity;
				if (speed.y < 0f)
				{
					PlayerActions.ShakeGlowReaction(10f);
					if(AchievementManager.Instance != null)
					{
						AchievementManager.Instance.WeaponAchievement.jumpKills += 1;
					}
					enemyBody.head.JumpedOnAttackReaction(speed);
					Vector3 particlesVector = PlayerActions.CURRENT.transform.position;
					particlesVector.y -= 1.6f;
					particlesVector += Player.forward * 0.9f;
					StaticParticles.InstantiateParticles(GoombaTakedownParticles, particlesVector, Player.rotation);
				}
			}

			Vector3 toPlayer = playerPos - pos;
			toPlayer.Normalize();

			if (!Physics.Raycast(Player.transform.position, toPlayer, (_obstruction.radius - distance) + Player.GetComponent<CharacterController>().radius, 1 << LayerMask.NameToLayer("Environment")))
			{
				Player.transform.position = Player.transform.position + toPlayer * (_obstruction.radius - distance);
			}
			else
			{
				transform.position = transform.position - toPlayer * (_obstruction.radius - distance);
			}
		}
	}

	#endregion
	
	public bool IsInHitAnim { get; set; }

	public bool IsInPunchAnim { get; set; }

	public bool RefreshNavigationTarget { get; set; }

	/// <summary>
	/// The probe created here isn't one of the environment's probes. Its TacticalUtility of 1 is
	/// what later OptimalPointNavigation calls compare against.
	/// </summary>
	public void GoToPoint(Transform target)
	{
		if (CurrentProbe != null)
		{
			CurrentProbe.IsTaken = false;
			CurrentProbe = null;
		}
		CurrentProbe = new EnvironmentProbe(target.position) {TacticalUtility = 1f};
		NavigationTarget.position = target.position;
		_agent.SetDestination(target.position);
	}
	
	/// <summary>
	/// A pick is forced once time since the last change exceeds stayInPlaceTime, and that time only
	/// builds while Standing. The destination changes when there was no probe, the new one has
	/// higher utility, or RefreshNavigationTarget is set; the old probe is then freed, the new one
	/// claimed and the timer zeroed. A failed pick also zeroes the timer, and
	/// RefreshNavigationTarget is cleared only after a successful pick.
	/// </summary>
	public void OptimalPointNavigation(bool forceChange = false, float stayInPlaceTime = 2f)
	{
        if (!forceChange)
        {
            forceChange = timeSinceLastNavTargetChange > stayInPlaceTime;
        }

		Vector3 position = new Vector3();
		EnvironmentProbe prevOptimal = CurrentProbe;
		if (LocationPicker.PickGoodLocation(transform.position, ref CurrentProbe, out position, forceChange))
        {
		    if (MovementType == Movement.Standing)
		    {
		        timeSinceLastNavTargetChange += Time.deltaTime;
		    }
			if (prevOptimal == null|| prevOptimal.TacticalUtility < CurrentProbe.TacticalUtility || RefreshNavigationTarget)
			{
				NavigationTarget.position = position;
				_agent.SetDestination(NavigationTarget.position);
				if (prevOptimal != null)
				{
					prevOptimal.IsTaken = false;
				}
				CurrentProbe.IsTaken = true;
				SetMovement(Movement.Running);
                timeSinceLastNavTargetChange = 0f;
            }
			RefreshNavigationTarget = false;
		}
	    else
	    {
	        timeSinceLastNavTargetChange = 0f;
	    }
	}

	public void ReleaseProbe()
	{
		if (CurrentProbe != null)
			CurrentProbe.IsTaken = false;
	}

	/// <summary>
	/// Variant used for keeping distance, with a fixed 0.5 s threshold. Time builds on every
	/// successful pick whatever the movement type. The destination changes only when there was no
	/// probe or the new one has higher utility, and neither IsTaken nor movement is changed here.
	/// </summary>
	public void OptimalPointNavigation(float minimumDistance, bool forceChange = false)
	{
		if (!forceChange)
		{
			forceChange = timeSinceLastNavTargetChange > 0.5f;
		}

		Vector3 position = default(Vector3);
		EnvironmentProbe prevOptimal = CurrentProbe;

		if (LocationPicker.PickNearestGoodLocation(transform.position, ref CurrentProbe, minimumDistance, GetGroundPosition(Player.transform.position), out position, forceChange))
		{
			timeSinceLastNavTargetChange += Time.deltaTime;
			if (prevOptimal == null || prevOptimal.TacticalUtility < CurrentProbe.TacticalUtility)
			{
				NavigationTarget.position = position;
				_agent.SetDestination(NavigationTarget.position);
			}
		}
		else
		{
			timeSinceLastNavTargetChange = 0f;
		}
	}


	/// <summary>
	/// A new random point is drawn only once the current target is reached within 2 units;
	/// otherwise the existing target is reissued.
	/// </summary>
	public void RandomNavPointNavigation()
	{
		if (CurrentProbe != null)
		{
			CurrentProbe.IsTaken = false;
			CurrentProbe = null;
		}

		if (ReachedTransform(NavigationTarget,2f))
		{
			NavigationTarget.position = AIEnvironment.Instance.PickRandomLocation(transform.position, out CurrentProbe);
		}

		_agent.SetDestination(NavigationTarget.position);
	}
	/// <summary>
	/// The abandoned probe's TacticalUtility is set to 0 before the new random point is drawn.
	/// </summary>
	public void RandomNavPointNavigationForcedReroll()
	{
		if (CurrentProbe != null)
		{
			CurrentProbe.IsTaken = false;
			CurrentProbe.TacticalUtility = 0f;
			CurrentProbe = null;
		}

		NavigationTarget.position = AIEnvironment.Instance.PickRandomLocation(transform.position, out CurrentProbe);

		_agent.SetDestination(NavigationTarget.position);
	}

	public void RandomWorstNavPointNavigation()
	{
		if (CurrentProbe != null)
		{
			CurrentProbe.IsTaken = false;
			CurrentProbe = null;
		}

		NavigationTarget.position = AIEnvironment.Instance.PickWorstLocation(transform.position, out CurrentProbe, 0.1f, 3.0f);
	
		_agent.SetDestination(NavigationTarget.position);
	}


	/// <summary>
	/// The unit direction away from the player plus a random offset inside the unit circle, scaled
	/// by 3. Away (1,0,0) with offset (0, 0.5) gives a target 3 units east and 1.5 north. The
	/// direction keeps the vertical part of the 3D away vector.
	/// </summary>
	public void GetAwayFromPlayer()
	{
		if (CurrentProbe != null)
		{
			CurrentProbe.IsTaken = false;
			CurrentProbe = null;
		}

		var dir = transform.position - Player.position;
		dir.Normalize();
		dir *= 1f;
		var rand = UnityEngine.Random.insideUnitCircle;
		dir = new Vector3(dir.x + rand.x, dir.y, dir.z + rand.y);

		NavigationTarget.position = transform.position + dir * 3f;


		_agent.SetDestination(NavigationTarget.position);
	}

	public bool ReachedGameObject(GameObject destination)
	{
		return Vector3.Distance(transform.position, destination.transform.position) < 3f;
	}

	/// <summary>
	/// Horizontal distance below the given limit and height difference under 1 unit. A target 1.5
	/// units away on the floor plane but 1.2 units lower doesn't count as reached with the default
	/// 2.
	/// </summary>
	public bool ReachedTransform(Transform destination, float distance = 2f)
	{
		Vector3 pos = transform.position;
		Vector3 dest = destination.position;
		float yDif = Mathf.Abs(pos.y - dest.y);

		pos.y = 0f;
		dest.y = 0f;

		return (Vector3.Distance(pos, dest) < distance) && yDif < 1f;
	}

	public bool ReachedPoint(Vector3 destination, float distance = 0.2f)
	{
		return Vector3.Distance(transform.position, destination) < distance;
	}


	public bool ReachedCurrentNavigationTarget()
	{
		return ReachedTransform(NavigationTarget);
	}

	public bool ReachedCurrentNavigationTarget(float distance)
	{
		return ReachedTransform(NavigationTarget, distance);
	}

    #region Additional methods

	/// <summary>
	/// Only the first controller searches by tag; later ones reuse the static.
	/// </summary>
	public void SetPlayer()
	{
		if (Player == null)
		{
			Player = GameObject.FindWithTag("Player").transform;
		}
	}

	/// <summary>
	/// True when the enemy lies within 60 degrees of the camera's forward. No occlusion test is
	/// made, so an enemy behind a wall still counts as seen.
	/// </summary>
	public bool PlayerCanSeeMe()
	{
		float angle = Vector3.Angle(CameraManager.Instance.StandardCameraTransform.forward, transform.position - CameraManager.Instance.StandardCameraTransform.position);
		return angle < 60f;
	}

    public bool PlayerHasWeapon()
    {
        return !(HandManager.THIS.weapon.GetType().Equals(typeof(TakedownWeapon)));
    }

    /// <summary>
    /// Same throttled roll as AwarenessCheck, with a fixed 0.2 s wait, and it also requires the
    /// player to be holding something other than the TakedownWeapon. It shares AwarenessWaiter with
    /// AwarenessCheck.
    /// </summary>
    public bool PlayerIsArmedAwerenessCheck()
    {
        if (WaitAware)
        {
            IsAware = true;
        }
        else
        {
            AwarenessWaiter -= Time.deltaTime;
            if (AwarenessWaiter < 0f)
            {
                if (UnityEngine.Random.value > 0.1f && CanSeePlayer() && PlayerHasWeapon())
                {
                    IsAware = true;
                }
                AwarenessWaiter = 0.2f;
            }
        }
        return IsAware;
    }

		public float GetDistanceToPlayer()
		{
			return Vector3.Distance(transform.position, Player.position);
		}

    /// <summary>
    /// Counts down and returns the remaining stun hitpoints: from the default 2 the calls return 1,
    /// then 0; with DoubleStunDoesntKill the count starts at 4.
    /// </summary>
    public int ReduceAndGetStunHitpointCount()
		{
			stunHitpointCount -= 1;
			return stunHitpointCount;
		}

	public bool IsPlayerCamping()
	{
		return false;
	}
	#endregion
}
