using UnityEngine;

public class AttractModeMenu : MonoBehaviour {
    float lastInputTime = 0f;
    /// <summary>
    /// Idle threshold in seconds. It uses real time, so it keeps counting while Time.timeScale is
    /// 0.
    /// </summary>
    float IdleTimeToAttractMode = 99999f;

	// Use this for initialization
	void Start () {
        lastInputTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
        // activate attract mode
        if(InControl.InputManager.ActiveDevice.AnyButton.WasPressed || InControl.InputManager.ActiveDevice.LeftStick.X!=0 || InControl.InputManager.ActiveDevice.LeftStick.Y != 0)
        {
            // Any button press or any nonzero left-stick axis resets the idle clock.
            lastInputTime = Time.realtimeSinceStartup;
        }

        if(Time.realtimeSinceStartup - lastInputTime > IdleTimeToAttractMode)
        {
            // switch to attract mode level
            Application.LoadLevel("AttractPC");
        }
	}
}
