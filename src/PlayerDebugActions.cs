using UnityEngine;

//Provides temporary debug functions for the player
public class PlayerDebugActions : MonoBehaviour
{
  /// <summary>
  /// Assigned in Start. Holding Comma sets its modifier to 0.5, and releasing sets it back to 0.
  /// </summary>
  public InstantTimeShifter fastForward;

  //Shortcut for locking the look shifter to its current value, thus preventing it from recovering saved time when the player looks at things
  public static bool lockLookShifter = false;

  void Start()
  {
    fastForward = TimeControl.GetNewInstantTimeShifter();
    // Statics survive scene loads, so a lock from an earlier scene is cleared here.
    lockLookShifter = false;
  } // Start

  // Update is called once per frame
  void Update()
  {
    if (MainDebug.isDebugActive)
      if (Input.GetKeyDown(KeyCode.Period))
        //If a certain key is struck, lock/unlock the look shifter
        lockLookShifter = !lockLookShifter;

    // Opens only when no console exists yet. LaunchAppByName must set AppSHConsole.Instance before
    // the next line reads it.
    if (MainDebug.allowDebugKeys && Input.GetKeyDown(KeyCode.BackQuote) && AppSHConsole.Instance == null)
    {
      SHGUI.current.LaunchAppByName("AppSHConsole");
      AppSHConsole.Instance.PlayGameMenuOutOnExit = true;
      Utilities.CameraEffects.CameraEffectsManager.Instance["GameMenuIn"].Play();
    }

    if ( Input.GetKey (KeyCode.Comma)) {
      fastForward.CurrentTimeModifier = 0.5f;
    } else {
      fastForward.CurrentTimeModifier = 0;
    }

    if (MainDebug.allowDebugKeys) {
      // G or the left bumper passes the inverse of the current state, which toggles god mode.
      if (Input.GetKeyDown (KeyCode.G) || InControl.InputManager.ActiveDevice.LeftBumper.WasPressed) {
        PlayerActions.CURRENT.GodMode (!PlayerActions.CURRENT.LaughsInTheFaceOfDeath);
      } // if
    } // if
  } // Update
} // PlayerDebugActions
