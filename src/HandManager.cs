/*
 * Owns the player's held weapon. It instantiates weapon prefabs under the current hand transform
 * and keeps the hand container rotated with the standard camera whenever something is held. When
 * nothing else is in hand it falls back to a takedown weapon. Pickup throws any held weapon first
 * and spawns the new one only if that cleared the reference. SpawnWeapon and the debug number keys
 * route through Throw and Pickup, while the static THIS and hands array expose the instance and
 * the hand transform.
 */
using UnityEngine;
using System;
using Assets.Scripts;

[AddComponentMenu("SUPERHOT/Player/Hand Manager"), Assets.Scripts.SHConsoleCommand( Object = "THIS" ), RequireComponent( typeof( CharacterController ) )]
public class HandManager : MonoBehaviour {

	public static HandManager THIS;

	public Transform handContainer;
	public GameObject takedownWeapon;
	public Weapon weapon;

	private Quaternion prevRotation = Quaternion.identity;
	public static HandType currentHand;
	public float rotationSpeed = 45.0f;
	public Vector3 targetRotation = Vector3.zero;

	public GameObject[] gunList;

	private static Transform[] hands = new Transform[ 3 ];

	private void Start() {
		THIS = this;

		handContainer = transform.FindChild( "Hands" );
		// GetHand indexes this array by currentHand's integer value, and only slot 0 is set here.
		hands[ 0 ] = handContainer.FindChild( "Standard" );

		weapon = null;

		// Runs while weapon is null, so the player starts holding the takedown weapon, given
		// silently.
		GiveTakeDownWeapon( true );
		currentHand = HandType.Standard;

		if( !PlayerActions.CURRENT.WydmuszkaMode && GameplayModifiers.CURRENT.KatanaOnly ) {
			SpawnWeapon( 0 );
		}

		prevRotation = handContainer.rotation;
	}

	private void Update() {
		// get weapon based on number pressed
		if( MainDebug.isWeaponDebugActive ) {
			// Keys 1–9 map to gunList indices 0–8.
			if( Input.GetKeyDown( KeyCode.Alpha1 ) ) {
				SpawnWeapon( 0 );
			} else if( Input.GetKeyDown( KeyCode.Alpha2 ) ) {
				SpawnWeapon( 1 );
			} else if( Input.GetKeyDown( KeyCode.Alpha3 ) ) {
				SpawnWeapon( 2 );
			} else if( Input.GetKeyDown( KeyCode.Alpha4 ) ) {
				SpawnWeapon( 3 );
			} else if( Input.GetKeyDown( KeyCode.Alpha5 ) ) {
				SpawnWeapon( 4 );
			} else if( Input.GetKeyDown( KeyCode.Alpha6 ) ) {
				SpawnWeapon( 5 );
			} else if( Input.GetKeyDown( KeyCode.Alpha7 ) ) {
				SpawnWeapon( 6 );
			} else if( Input.GetKeyDown( KeyCode.Alpha8 ) ) {
				SpawnWeapon( 7 );
			} else if( Input.GetKeyDown( KeyCode.Alpha9 ) ) {
				SpawnWeapon( 8 );
			}
		}

		UpdateRotation();
	}

	private void LateUpdate() {
		// Runs again after every Update, so the hands match the camera rotation even if it changed
		// later in the frame.
		UpdateRotation();
	}

	public static Transform GetHand() {
		return hands[ (int)currentHand ];
	}

	public void Pickup( GunPickup pickup, GameObject weaponPrefab, Transform weaponTransform ) {

		if( pickup != null && !pickup.isActiveAndEnabled ) {
			return;
		}

		// check if was holding
		if( weapon != null ) {
			weapon.ThrowForced();
		}

		// Proceeds only if ThrowForced cleared the held reference, otherwise no new weapon is
		// spawned.
		if( weapon == null ) {
			BralarixRecorder.Current.MarkCurrentFrameForSlowdownEvent( LanridorSlowdownEvent.Pickup );

			var weaponObject = Instantiate( weaponPrefab, Vector3.zero, Quaternion.identity ) as GameObject; // hold
			if( weaponObject != null ) {
				weaponObject.transform.name = "Weapon";
				var hand = GetHand();
				weaponObject.transform.parent = hand;
				weapon = weaponObject.GetComponent<Weapon>();
				THIS.UpdateRotation();
				UpdateHandPositionForWeapon();

				var takedown = weapon.GetComponent<TakedownWeapon>() != null;

				weapon.Pickup( pickup, takedown );
				Crosshair2D.Instance.StopReloadAnim();
			}
		}
	}

	public void GiveTakeDownWeapon( bool silent = false ) {
		var weaponObject = Instantiate( takedownWeapon, transform.position, transform.rotation ) as GameObject; // hold
		if( weaponObject != null ) {
			weaponObject.transform.name = "Weapon";
			weaponObject.transform.parent = GetHand();
			// The prefab's Weapon component must be a TakedownWeapon, because Pickup is then
			// called through that cast.
			weapon = weaponObject.GetComponent<Weapon>();
			UpdateHandPositionForWeapon();
			( weapon as TakedownWeapon ).Pickup( null, true, silent );
		}
	}

	[Assets.Scripts.SHConsoleCommand( Alias = "giveWeapon" )]
	public void SpawnWeapon( int weapon ) {
		// A null slot is ignored, and an index outside gunList throws.
		if( gunList[ weapon ] != null ) {
			// Throw never drops a takedown weapon, so Pickup's forced throw covers that case.
			Throw();
			Pickup( null, gunList[ weapon ], transform );
		}
	}

	public void Throw() {
		if( AdditionalThrowingCheck != null && !AdditionalThrowingCheck() ) {
			return;
		}
		if( weapon != null && !( weapon is TakedownWeapon ) ) {
			TutorialManager.CURRENT.SetPlayerKnowledge( "THROWING", true );
			weapon.Throw();
		}
	}

	public System.Func<bool> AdditionalThrowingCheck = null;

	public void RemoveWeapon( bool giveTakedown = true, bool removeAll = false ) {
		// A takedown weapon is only dereferenced, not destroyed, unless removeAll is set.
		if( !( weapon is TakedownWeapon ) || removeAll ) {
			DestroyImmediate( weapon.gameObject );
			weapon = null;

			if( giveTakedown )
				THIS.GiveTakeDownWeapon();
		} else {
			weapon = null;
		}
	}

	private void UpdateHandPositionForWeapon() {
		if( weapon != null ) {
			GetHand().localPosition = weapon.desiredHandPosition;

			if( weapon is TakedownWeapon ) {
				GetHand().localRotation = Quaternion.identity;
				weapon.transform.localPosition = new Vector3( 0, 0, 0 );
				weapon.transform.localRotation = Quaternion.identity;
			} else {
				// Aims the hand at a point desiredLookAtFocusDistance, e.g. 5 units, ahead of the
				// player along the camera's forward. The roll is then cleared so the weapon stays
				// upright.
				GetHand().LookAt( GameObject.FindWithTag( "Player" ).transform.position + CameraManager.Instance.StandardCameraTransform.forward * weapon.desiredLookAtFocusDistance );
				var rotation = GetHand().localRotation.eulerAngles;
				rotation.z = 0;
				GetHand().localRotation = Quaternion.Euler( rotation );
			}
		}
	}

	private void UpdateRotation() {
		// Unity's bool conversion is false for a null or destroyed weapon.
		if( weapon ) {
			var cameraRotation = CameraManager.Instance.StandardCameraTransform.rotation;
			handContainer.rotation = cameraRotation;
		}
	}

	public void TurnWeaponVisibility( bool turnOn ) {
		if( weapon != null && weapon.GetComponentInChildren<Renderer>() != null ) {
			var renderers = weapon.GetComponentsInChildren<Renderer>();
			foreach( var r in renderers ) {
				r.enabled = turnOn;
			}
		}
	}
}
