/*
 * Converts camera turning into game time: each frame it measures how far CameraAngle turned, adds
 * that angle to a running total, and releases a buffered share of it through an instant time
 * shifter taken from TimeControl in Start. The static accessors go through THIS, so they need
 * Start to have run.
 */
using UnityEngine;
using InControl;

public class CameraLookTimeControl : MonoBehaviour {
	
	public static float lookAroundTimescaleSensitivity = 0.03f;

	public CameraLook cameralookX;
	public CameraLook cameralookY;

	public Transform CameraAngle;
	Quaternion prevCameraAngle;

	InstantTimeShifter _mouselookTimeShifter;
	float timeShiftBuffer = 0f;
	static CameraLookTimeControl THIS;

	/// <summary>
	/// For the first ten updates the previous angle is resynced before measuring, so turning in
	/// those frames is not counted.
	/// </summary>
	private int firstupdate = 10;

	void Start () {
		_mouselookTimeShifter = TimeControl.GetNewInstantTimeShifter();
		prevCameraAngle = CameraAngle.rotation;
		THIS = this;
	}

	private float rotationAccumulated = 0f;

	public static float GetRotationAccumulated(){ return THIS.rotationAccumulated; }
	public static void ResetRotationAccumulated(){ THIS.rotationAccumulated = 0f; THIS.prevCameraAngle = THIS.CameraAngle.rotation; }

	void Update () {
		if(PlayerActions.CURRENT.WydmuszkaMode) return;
		if(firstupdate > 0)
		{
			prevCameraAngle = CameraAngle.rotation;
			--firstupdate;
		}
		float deltaRotation = Quaternion.Angle (CameraAngle.rotation, prevCameraAngle);
		prevCameraAngle = CameraAngle.rotation;
		rotationAccumulated += deltaRotation;
		timeShiftBuffer += deltaRotation * lookAroundTimescaleSensitivity;
		if(MainDebug.isDebugActive)
		{
			DebugText.WriteFloat("rotation Accumulated", rotationAccumulated);
			DebugText.WriteFloat("timeshiftBuffer", timeShiftBuffer);
		}
		if(!PlayerDebugActions.lockLookShifter && !GameplayModifiers.CURRENT.FreeLookaround)
		{
			// At the default 0.03 sensitivity a 20° turn adds 0.6 to the buffer; at most 0.3 is
			// released per frame, so that turn shifts time by 0.3 in two consecutive frames.
			float desiredShift = Mathf.Clamp(timeShiftBuffer, 0f, 0.3f);
			timeShiftBuffer -= desiredShift;
			if(timeShiftBuffer < 0f) timeShiftBuffer = 0f;
			_mouselookTimeShifter.CurrentTimeModifier = desiredShift;
		}
	}
}
