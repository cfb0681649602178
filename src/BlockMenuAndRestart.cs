using UnityEngine;
using System.Collections.Generic;
using InControl;

/// <summary>
/// From Start until Unlock is called, blocks the pause menu and player restart. Meanwhile it
/// answers Start-button or restart-button presses with a random line from the matching list, shown
/// for 0.4 seconds.
/// </summary>
public class BlockMenuAndRestart : MonoBehaviour {
	public List<string> escapeReactions;
	public List<string> restartReactions;


	void Start () {
		Pause.Instance.MenuAllowed = false;
		PlayerActions.CURRENT.allowPlayerRestart = false;
	}

	public void Unlock () {
		Pause.Instance.MenuAllowed = true;
		PlayerActions.CURRENT.allowPlayerRestart = true;
	}


	void Update () {
		if (InputManager.ActiveDevice.GetControl(InputControlType.Start).WasPressed) {
			// A null or empty list returns from the whole Update, so the restart check is also
			// skipped that frame.
			if (escapeReactions == null || escapeReactions.Count == 0) return;
			TextManager.DisplayQuick(escapeReactions[Random.Range(0, escapeReactions.Count)], 0.4f);
		}

		if ((InputManager.ActiveDevice.Action4.WasPressed || InputManager.ActiveDevice.GetControl(InputControlType.Select))) {
			if (!SHGUI.current.Background.IsActive()) {
				if (restartReactions == null || restartReactions.Count == 0) return;
				TextManager.DisplayQuick(restartReactions[Random.Range(0, restartReactions.Count)], 0.4f);
			}
		}
	}
}
