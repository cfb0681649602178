/*
 * Freezes the player during an intermission and loads the next scene by build index when the right
 * bumper is held or Action1 is pressed.
 */
using UnityEngine;
public class IntermissionScreen : MonoBehaviour
{
	void Start()
	{
		GameObject player = GameObject.FindWithTag("Player").gameObject;
		player.GetComponent<PlayerController>().Stop();
		player.GetComponent<PlayerController>().enabled = false;
	}
	
	public void ActivateSubtitle()
	{
		TextManager.SetSubtitle("click to start", true, true);
	}
	
	void Update()
	{
		if (InControl.InputManager.ActiveDevice.RightBumper.IsPressed || InControl.InputManager.ActiveDevice.Action1.WasPressed)
		{
			// Loading by index requires the intermission to sit directly before the next level in
			// the build order.
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}
