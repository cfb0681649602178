/*
 * Keeps the named camera-effect interpolators, advances each of them every frame and lets callers
 * find one by name to play, stop or reset. Awake publishes the component as Instance and, when the
 * serialized list arrives empty, builds the default set, each interpolator driving a global shader
 * float. Instance is null until some manager's Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utilities.CameraEffects
{
	public class CameraEffectsManager : MonoBehaviour
	{
		public static CameraEffectsManager Instance { get; private set; }

		[SerializeField]
		List<CameraEffectsInterpolator> interpolators = new List<CameraEffectsInterpolator>();

		void Awake()
		{
			// Each Awake overwrites Instance, so the last manager awakened is the one callers
			// reach.
			Instance = this;
			// A list filled in the inspector is kept as it is; the defaults are added only when it
			// is empty.
			if (interpolators.Count == 0)
			{
				AddDefaultInterpolators();
			}
		}

		void Update()
		{
			// Each interpolator advances itself only while playing, so a stopped one just returns.
			for (int i = 0; i < interpolators.Count; i++)
			{
				interpolators[i].Update();
			}
		}

		// null when no interpolator has the name.
		public CameraEffectsInterpolator this[string name]
		{
			get
			{
				// Find returns the first match, so a duplicate name later in the list is never
				// reached.
				return interpolators.Find(interpolator => interpolator.Name == name);
			}
		}

		public void ResetAll()
		{
			for (int i = 0; i < interpolators.Count; i++)
			{
				interpolators[i].Reset();
			}
		}

		// The effects the game plays by name. A rise goes from 0 to 1 and holds; a pulse goes from 0
		// to 1 and back to 0. Loops 0 repeats until stopped; realtime ones run while time stands.
		// The long disconnect fade is still running when callers stop it after 8.5 s, and takes
		// less than 5.5 s at 3.5 times the speed; the hotswitch effects take 2 s.
		void AddDefaultInterpolators()
		{
			//    name                            pulse  duration realtime loops
			Add("BlackMenuIn",                    false, 0.5f,    true,    1);
			Add("GameMenuIn",                     false, 0.5f,    true,    1);
			Add("MenuImageIn",                    false, 0.5f,    true,    1);
			Add("TerminalIn",                     false, 0.5f,    true,    1);
			Add("SegwayIn",                       false, 0.5f,    true,    1);
			Add("BeltatixFallIn",                 false, 0.5f,    true,    1);
			Add("ShowSubtitle",                   false, 0.25f,   true,    1);
			Add("ShowUptitle",                    false, 0.25f,   true,    1);
			Add("FadeToBlack",                    false, 1f,      true,    1);
			Add("SwitchToBlack",                  false, 1f,      true,    1);
			Add("ScreenshotFade",                 false, 1f,      true,    1);
			Add("DisconnectStaticFadeToBlack",    false, 15f,     true,    1);
			Add("RegularDisconnect",              false, 1f,      true,    1);
			Add("PersistentStatic",               false, 1f,      true,    1);
			// Hotswitch runs on Time.deltaTime and halts while timeScale is 0, whereas
			// HotswitchRealtime plays the same 2 s curve on unscaled time.
			Add("Hotswitch",                      false, 2f,      false,   1);
			Add("HotswitchRealtime",              false, 2f,      true,    1);
			Add("HotSwitchFov",                   true,  0.5f,    true,    1);
			Add("PlayerDeath0",                   false, 1f,      true,    1);
			Add("PlayerDeath1",                   false, 1f,      true,    1);
			Add("PlayerDeath2",                   false, 1f,      true,    1);
			Add("PlayerDeathBetaEnding",          false, 1f,      true,    1);
			Add("PlayerDeathGameEnding",          false, 1f,      true,    1);
			Add("StaticPunch",                    true,  0.3f,    true,    1);
			Add("StaticPunchWithoutFade",         true,  0.3f,    true,    1);
			Add("RedTextPunch",                   true,  0.3f,    true,    1);
			Add("TextPunch",                      true,  0.3f,    true,    1);
			Add("LandingPunch",                   true,  0.3f,    false,   1);
			Add("Chroma",                         true,  0.3f,    true,    1);
			// Jumping and RunEffect repeat until stopped but on scaled time, so they freeze with
			// the game clock.
			Add("Jumping",                        true,  1f,      false,   0);
			Add("RunEffect",                      true,  1f,      false,   0);
			Add("WoundedEffect",                  true,  1f,      true,    0);
			Add("ScaredEffect",                   true,  1f,      true,    0);
			Add("ScaredLookDownEffect",           true,  1f,      true,    0);
			Add("ConnectToClientEffect",          true,  1f,      true,    0);
			Add("TerminalBreathing",              true,  2f,      true,    0);
			Add("PersistentPulsowanie",           true,  1f,      true,    0);
			Add("PersistentPulsowanie_0",         true,  1f,      true,    0);
			Add("ReplayRewindUpdateExternally",   false, 1f,      true,    1);
			Add("UltraPunchUpdateExternally",     false, 1f,      true,    1);
			Add("Dummy. Please ignore",           false, 1f,      true,    1);
		}

		void Add(string name, bool pulse, float duration, bool realtime, int loops)
		{
			// The interpolator's shader property becomes the name with a leading underscore, such
			// as _FadeToBlack, and its TimeScale stays 1.
			AnimationCurve curve = pulse ? PulseCurve(duration) : RiseCurve(duration);
			CameraEffectsInterpolator interpolator = new CameraEffectsInterpolator(name, new AnimationCurveWrapper(name, Color.white, curve));
			interpolator.Realtime = realtime;
			interpolator.Loops = loops;
			interpolators.Add(interpolator);
		}

		static AnimationCurve RiseCurve(float duration)
		{
			// Slope 1/duration as both tangents makes a straight ramp: for 0.5 s the tangent is 2
			// and the value at 0.25 s is 0.5.
			float slope = 1f / duration;
			return new AnimationCurve(new Keyframe(0f, 0f, slope, slope), new Keyframe(duration, 1f, slope, slope));
		}

		static AnimationCurve PulseCurve(float duration)
		{
			// The peak sits at half the duration, so the slope doubles: for 0.3 s it is about
			// 6.67, the value reaches 1 at 0.15 s and returns to 0 at 0.3 s.
			float slope = 2f / duration;
			return new AnimationCurve(new Keyframe(0f, 0f, slope, slope), new Keyframe(duration / 2f, 1f, slope, -slope), new Keyframe(duration, 0f, -slope, -slope));
		}
	}
}
