/*
 * Drives the screen-space crosshair set. On wake it collects every Crosshair child into a lookup
 * keyed by its Type and into a flat list, then shows only the one matching the current type. Each
 * frame it refreshes the aiming ray from CameraManager, switches the crosshair camera off when
 * BlacknessFade is exactly 1, and advances the gun crosshair's reload spin. SetEnabled shows or
 * hides renderers and honours the DisableHard flag. SetCrosshairType toggles GameObjects, while
 * SetReady and SetColor tint every crosshair alike.
 */
using UnityEngine;

[AddComponentMenu("SUPERHOT/Player/2D Crosshair")]
public class Crosshair2D : MonoBehaviour {
	public static Crosshair2D Instance;
	public float PunchScale = 1.5f;
	public float PunchTime = .3f;

	public byte ActiveAlfa = 255;
	public byte InactiveAlfa = 30;
	public Ray Ray { get; private set; }
	public Camera CrosshairCamera;
	public GameObject CrosshairGameObject;

	private System.Collections.Generic.Dictionary<CrosshairType, Crosshair> crosshairs = new System.Collections.Generic.Dictionary<CrosshairType, Crosshair>(new CrosshairTypeComparer());
	private System.Collections.Generic.List<Crosshair> crosshairsList = new System.Collections.Generic.List<Crosshair>();
	private CrosshairType currentType;

	private bool reloadAnim;
	private float reloadAnimTime;
	private float reloadAnimelapsedTime;
	private bool isDisabledHard;

	private Color ActiveAlfaColor, InactiveAlfaColor;

	private void Awake() {
		Instance = this;

		var temp = GetComponentsInChildren<Crosshair>();
		for (int i = 0; i < temp.Length; i++) {
			// Dictionary.Add throws on a repeated key, so two children with the same Type stop
			// registration at the second one.
			crosshairs.Add( temp[ i ].Type,  temp[ i ] );
			temp[ i ].Setup( PunchTime, PunchScale );
			crosshairsList.Add( temp[ i ] );
		}

		// Runs after the loop so every registered crosshair starts hidden, and with None no punch
		// is played.
		SetCrosshairType( CrosshairType.None );

		// The byte fields map to a 0–1 alpha, e.g. 255 gives 1 and 30 gives about 0.118.
		ActiveAlfaColor = new Color( 1f, 1f, 1f, ActiveAlfa / 255f );
		InactiveAlfaColor = new Color( 1f, 1f, 1f, InactiveAlfa / 255f );
	}

	public Crosshair GetCrosshair( CrosshairType type ) {
		return crosshairs.ContainsKey( type ) ? crosshairs[ type ] : null;
	}

	public Crosshair GetCurrentCrosshair() {
		return GetCrosshair( currentType );
	}

	public void PlayReloadAnim(float time) {
		reloadAnim = true;
		reloadAnimTime = time;
		reloadAnimelapsedTime = 0f;

		var crosshair = GetCrosshair(CrosshairType.Gun);
		crosshair.transform.localRotation = Quaternion.Euler(0,0,-90);
		crosshair.transform.localScale = crosshair.OriginalScale * .75f;
	}

	void Update() {
        
		RecalculateRay();
		CrosshairCamera.enabled = !CameraManager.Instance.BlacknessFade.Equals( 1f );
		if( reloadAnim ) {
			var crosshair = GetCrosshair( CrosshairType.Gun );
			reloadAnimelapsedTime += Time.deltaTime;
			if( reloadAnimelapsedTime >= reloadAnimTime ) {
				StopReloadAnim();
				crosshair.Punch();
			} else {
				// Spins from 90 degrees down toward 0 as time passes, e.g. halfway through a 2 s
				// reload gives 45. On completion StopReloadAnim zeroes the rotation and the gun
				// crosshair punches.
				crosshair.transform.localRotation = Quaternion.Euler( 0, 0, 90f - ( reloadAnimelapsedTime / reloadAnimTime ) * 90 );
			}
		}
	}

	public void StopReloadAnim() {
		var crosshair = GetCrosshair( CrosshairType.Gun );
		reloadAnim = false;
		crosshair.transform.localRotation = Quaternion.Euler( 0, 0, 0 );
	}

	public void TurnOffRenderers() {
		for( var i = 0; i < crosshairsList.Count; i++ ) {
			crosshairsList[ i ].Renderer.enabled = false;
		}
	}

	public void TurnOnRenderers() {
		for( var i = 0; i < crosshairsList.Count; i++ ) {
			crosshairsList[ i ].Renderer.enabled = true;
		}
	}

	public void DisableHard() {
		isDisabledHard = true;
	}

	public void CancelDisableHard() {
		isDisabledHard = false;
	}

	public void SetEnabled( bool v ) {

		if( v && !isDisabledHard ) {
			TurnOnRenderers();
		} else {
			TurnOffRenderers();
		}

		// Follows v directly, so the hot-switch crosshair stays active even while hard-disabled.
		HotswitchCrosshair.Instance.gameObject.SetActive( v );
	}

	private void RecalculateRay() {
		Ray = CameraManager.Instance.GetCrosshairRay();
	}

	public CrosshairType GetCurrentType() {
		return currentType;
	}

	public void SetCrosshairType( CrosshairType ctype, bool forcePunch = false ) {
		// Computed before currentType is overwritten, so it compares against the previous type.
		// None and Gun never punch, even with forcePunch.
		var punchCrosshair = ( currentType != ctype || forcePunch ) && ctype != CrosshairType.None && ctype != CrosshairType.Gun;

		currentType = ctype;

		// this is silly, but the performance penalty should be insignificant
		for( var i = 0; i < crosshairsList.Count; i++ ) {
			crosshairsList[ i ].gameObject.SetActive( false );
		}

		var crosshair = GetCurrentCrosshair();

		// No crosshair is registered for this type, so every crosshair stays hidden.
		if( crosshair == null ) {
			return;
		}

		crosshair.gameObject.SetActive( true );

		if( punchCrosshair ) {
			crosshair.Punch();
		}
	}

	public void SetColor(Color32 crosshairColor) {
		for (int i = 0; i < crosshairsList.Count; i++) {
			crosshairsList[i].SetColor(crosshairColor);
		}
	}

	public void SetReady( bool ready ) {
		SetColor(ready ? ActiveAlfaColor : InactiveAlfaColor);
	}
}
