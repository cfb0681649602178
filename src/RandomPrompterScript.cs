/*
 * On start, sets up the shared Prompter.CURRENT instance and hands it one fixed block of C# source
 * text to display. After that it turns on decay, shows the text at once and sets a base speed;
 * Update does nothing.
 */
using UnityEngine;

public class RandomPrompterScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// silent is set before DisplayText, so the flag is already in place when the text is
		// passed in.
		Prompter.CURRENT.silent = true;

		// The text is a literal C# listing with escaped newlines and tabs, passed as a single
		// string together with a second argument of true.
		Prompter.CURRENT.DisplayText("^M0\npublic class TimeControl : MonoBehaviour {\n\t#region Variable\n\t// timescale limiters\n    public float minTimescale = 0.01f;\n\t//private const float minTimescale = 0.0f;\n\tprivate const float minTimescaleStep = 0.001f;\n\n\tpublic float     maxTimescale = 1;\n\t//movement-specific special-case extenral time controlling forces\n\t//public float\t\t\tlookAroundSensitivity\t= 0.1f;\n\t\n\t\n\tpublic static float forcedTimeScale = -1f;\n\t#endregion\n\t\n\t#region Monobehaviour Methods\n\tvoid Awake() {\n\t\tforcedTimeScale = -1f;\n\t\tTime.fixedDeltaTime = 1/120f;\n\n\t\tApplication.targetFrameRate = 60;\n\t}\n\t\n\tvoid LateUpdate () {\n\t\tminTimescale = 0.005f;\n\t\tif (GameplayModifiers.CURRENT.MinimalTimeScaleZero) minTimescale = 0f;\n\t\tif (GameplayModifiers.CURRENT.MinimalTimeScaleHigher) minTimescale = 0.05f;\n\n\t\tif (GameplayModifiers.CURRENT.PlayablePause) forcedTimeScale = .05f;\n\n\t\tRemoveTerminatedTimeShifters();\n\n\t\tfloat newtimescale = Mathf.Clamp(GetAggregateTargetTimescale(), minTimescale, maxTimescale);\n\n\t\tif (float.Equals(forcedTimeScale, -1.0f) == false)\n\t\t\tnewtimescale = forcedTimeScale;\n\n\t\tTime.timeScale = newtimescale;\n\t}\n\t#endregion\n\t\n\t#region Methods\n\t// Maps the value (aValue) from one range [aMin;bMin] to another [bMin;bMax]\n\tpublic static float MapRange (float aValue, float aMin, float aMax, float bMin, float bMax) {\n\t\treturn bMin + (((aValue - aMin) * (bMax - bMin)) / (aMax - aMin));\n\t}\n\t\n\t// Faster range mapping (assumes that the original range is [0;1])\n\tpublic static float MapRangeFast (float val, float min, float max) {\n\t\treturn min + (val * (max - min));\n\t}\n\t\n\tprivate static void RemoveTerminatedTimeShifters() {\n\t\t_timeShifterRegistry.RemoveAll(t=>t.IsTerminated);\n\t}\n\t\n\tpublic static float GetAggregateTargetTimescale() {\n\t\tfloat targetTimescale;\n\n\t\tfloat maxTimescale = 0;\n\t\t\tif (_timeShifterRegistry[i].CurrentTimeModifier > maxTimescale) \n\t\t\t\tmaxTimescale = _timeShifterRegistry[i].CurrentTimeModifier;\n\t\t}\n\n\t\ttargetTimescale = maxTimescale;\n\n\t\treturn (float.IsNaN(targetTimescale) ? 0f : targetTimescale);\n\t}\n\t\n\tpublic static void TerminateAllTimeShifters(){\n\t\tforcedTimeScale = -1f;\n\t\t_timeShifterRegistry.RemoveAll (x => true);\n\t}\n\t\n\t/// NOTE: Remember to set up the time shifting curve of the acquired object.\n\tpublic static CurveTimeShifter GetNewCurveTimeShifter () {\n\t\tvar t = new CurveTimeShifter();\n\t\t_timeShifterRegistry.Add(t);\n\t\treturn t;\n\t}\n\t\n\tpublic static CurveTimeShifter GetNewCurveTimeShifter (AnimationCurve curve) {\n\t\tvar t = new CurveTimeShifter {TimeScaleCurve = curve};\n\t\t_timeShifterRegistry.Add(t);\n\t\treturn t;\n\t}\n\t\n\tpublic static InstantTimeShifter GetNewInstantTimeShifter ()\n\t{\n\t\tvar t = new InstantTimeShifter();\n\t\t_timeShifterRegistry.Add(t);\n\t\treturn t;\n\t}\n\t\n\t\n\tpublic static SimplifiedTimeShifter GetNewSimplifiedTimeShifter(float duration, float amount)\n\t{\n\t\tvar t = new SimplifiedTimeShifter (duration, amount);\n\t\t_timeShifterRegistry.Add(t);\n\t\treturn t;\n\t}\n\t#endregion\n}\n", true);
		// decay and ShowInstant come after the text is handed over, so they apply to text the
		// prompter already holds.
		Prompter.CURRENT.decay = true;
		Prompter.CURRENT.ShowInstant();

		// baseSpeed is assigned last, after ShowInstant has already been called.
		Prompter.CURRENT.baseSpeed = 30;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
