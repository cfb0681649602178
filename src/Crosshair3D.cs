/*
 * Positions a stereo crosshair in world space by averaging the two eye cameras' centre rays. A
 * masked raycast of up to 4 units decides how far along that averaged ray the static ray's origin
 * sits. A separate spread value pushes the four arm children out from the centre. That spread is
 * clamped so the arm distance never passes .3 and is decayed toward the base .15.
 */
using UnityEngine;

[AddComponentMenu("SUPERHOT/Player/3D Crosshair")]
public class Crosshair3D : MonoBehaviour {
	
	public static Ray ray;
	public LayerMask mask;
	
	#region references
	Camera cameraLeft;
	Camera cameraRight;
	static Transform crosshairDisplay;
	
	static Transform up;
	static Transform down;
	static Transform left;
	static Transform right;
	#endregion
	
	float currentCrosshairDistance = 0;
	float maxCrosshairDistance = 4f;
	
	static float offset;
	static float initialOffset = .15f;
	static float maxOffset = .3f;
	static float resizeSpeed = 10f;
	
	void Awake() {
		// assign references
		up = transform.FindChild( "Up" );
		down = transform.FindChild( "Down" );
		left = transform.FindChild( "Left" );
		right = transform.FindChild( "Right" );
	}
	
	void Start() {
	}
			
	void Update() {
		
	}
			
	public static void SetOffset() {
		// Sets the spread to its maximum, .3 - .15 = .15, so the arms sit at .3.
		offset = maxOffset - initialOffset;
	}
	
	public static void SetOffset( float value ) {
		offset = value;
		// E.g. a value of .2 gives a total of .35, which is clamped back to an offset of .15.
		if( offset + initialOffset > maxOffset )
			offset = maxOffset - initialOffset;
	}
			
	void RecalculateRay() {
		
		var camL = cameraLeft.ViewportPointToRay( new Vector3( .5f, .5f, 0f ) );
		var camR = cameraRight.ViewportPointToRay( new Vector3( .5f, .5f, 0f ) );
		var startRay = new Ray(( camL.origin + camR.origin ) / 2, ( camL.direction + camR.direction ) / 2);
		
		// find a collision point for ray from "eyes" to crosshair
		var aimRay = new RaycastHit();
		
		if( Physics.Raycast( startRay.origin, startRay.direction, out aimRay, maxCrosshairDistance, mask ) ) {
			
			var raydiff = startRay.origin - aimRay.point;
			
			var dist = TimeControl.MapRange( raydiff.magnitude, .3f, maxCrosshairDistance, 1, maxCrosshairDistance );
			// Moves 20% of the way per call, e.g. from 4 toward 2 gives 3.6, which smooths jumps.
			// On a miss the distance snaps straight to the maximum.
			currentCrosshairDistance = Mathf.Lerp( currentCrosshairDistance, dist, .2f );
		} else {
			currentCrosshairDistance = maxCrosshairDistance;
		}
		
		ray.origin = startRay.GetPoint( currentCrosshairDistance ); // distance from camera
		ray.direction = startRay.direction;

		// draw camera rays
		Debug.DrawRay( camL.origin, camL.GetPoint( 100 ), Color.magenta );
		Debug.DrawRay( camR.origin, camR.GetPoint( 100 ), Color.cyan );
		
		// debug visualization
		Debug.DrawRay( startRay.origin, startRay.GetPoint( 100 ), Color.blue );
		Debug.DrawRay( ray.origin, ray.GetPoint( 100 ), Color.yellow );
	}
	
	void UpdateCrosshairPosition() {
		crosshairDisplay.position = ray.origin;
	}
	
	static void DecreaseOffset() {
		// Shrinks the spread by deltaTime times 10, e.g. by 20% at a 0.02 s step, then repositions
		// the arms.
		offset -= offset * Time.deltaTime * resizeSpeed;
		ApplyOffset();
	}
	
	static void ApplyOffset() {
		var offsetTotal = offset + initialOffset;
		up.localPosition = new Vector3( 0, offsetTotal, up.localPosition.z );
		down.localPosition = new Vector3( 0, -offsetTotal, down.localPosition.z );
		left.localPosition = new Vector3( -offsetTotal, 0, left.localPosition.z );
		right.localPosition = new Vector3( offsetTotal, 0, right.localPosition.z );
	}
}
