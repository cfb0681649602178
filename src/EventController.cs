/*
 * Static event hub that lets callers reach subscribers without holding references to them. Each
 * static method raises its event only when something is subscribed, and otherwise does nothing.
 */
using UnityEngine;

public class EventController : MonoBehaviour {
	public delegate GameObject getGameObject();
	public delegate void setAnimator(AnimatorOverrideController newOverrideController);
	public delegate void overrideAnimator(float value);
	public delegate void executeVoid();

	public static event getGameObject OnGetGameObject;
	public static event setAnimator OnSetAnimator;
	public static event overrideAnimator OnPlayOverrideAnimator;
	public static event executeVoid OnRestartTrail;

	public static GameObject GetGameObject() {
		if (OnGetGameObject != null) {
			// When several handlers are subscribed, C# returns the value from the last handler
			// invoked.
			return OnGetGameObject();
		}
		// With no subscriber, callers get null and must handle it.
		return null;
	}

	public static void SetAnimator(AnimatorOverrideController newOverideController) {
		if (OnSetAnimator != null) {
			OnSetAnimator(newOverideController);
		}
	}

	public static void OverrideAnimation(float value) {
		if (OnPlayOverrideAnimator != null) {
			OnPlayOverrideAnimator(value);
		}
	}

	public static void RestartTrail() {
		if (OnRestartTrail != null) {
			OnRestartTrail();
		}
	}
}
