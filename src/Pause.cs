/*
 * Handles the pause button during a level: it returns to the menu when that is allowed and plays a
 * camera effect when it is not. ExitToMenu saves the current level as the last one played, clears
 * MenuAllowed so later presses only play the effect, and then runs two timed steps that hand
 * control over to the terminal menu.
 */
using Assets.Scripts.Utilities;
using UnityEngine;



public class Pause : MonoBehaviour
{
    public bool Paused;

    private SHGUIview pauseApp;

    public static bool PAUSED = false;

    public static Pause Instance;

    public bool MenuAllowed = true;
    private float waiter;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
    }

    public static bool PauseKeyPressed()
    {
        return InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Start).WasPressed;
    }

    private void Update()
    {
       
        // Both branches need the player to allow the next level, and MenuAllowed chooses between
        // leaving and the refusal effect.
        if (PauseKeyPressed() && MenuAllowed && BralarixPlayer.Current.AllowNextLevel())
        {
            if (GameplayModifiers.CURRENT.noRestarts)
            {
            }
            ExitToMenu();
        }
     
        if (PauseKeyPressed() && !MenuAllowed && BralarixPlayer.Current.AllowNextLevel()) 
        {
		    Utilities.CameraEffects.CameraEffectsManager.Instance["StaticPunch"].Play();
	   }
    }

    #region Play Time Effects

   


    public void ExitToMenu()
    {
        SaveManager.Instance.SaveData["lastPlayedLevel"] = LevelSetup.CurrentLevelInfo;
        SaveManager.Instance.Save();
        // Cleared before the delayed steps run, so a second press during the transition cannot
        // start another exit.
        MenuAllowed = false;
        TextManager.THIS.Clear();
        Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].TimeScale = 4;
        Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].Play(Utilities.CameraEffects.PlayMode.Reversed);
        // At 0.1 seconds, prepares the ASCII overlay and launches the hotswitch app in its filling
        // state.
        DelayedInvokeMarshal.Instance.Enqueue(delegate
        {
            CyberspaceFlowControl.PrepareForAsciiOverlay();
            AppHotswitch obj = SHGUI.current.LaunchAppByName("AppHotswitch") as AppHotswitch;
            obj.IsFilling = true;
            obj.PlayScrambleOutSound();
        }, 0.1f, true);
        // At 0.6 seconds, after the overlay has started, turns the background on and opens the
        // menu with the "TerminalIn" start interpolator.
        DelayedInvokeMarshal.Instance.Enqueue(delegate
        {
            SHGUI.current.TurnBackgroundOn(true);
            TextManager.THIS.Clear();
            SaveManager.Instance.SetValue("menuStartInterpolator", "TerminalIn");
            SHGUI.current.LaunchLevelAppTunnels("SHMenu", false, 1f);
            MainDebug.hideUI = BralarixPlayer.Current.cachedphotoMode;
        }, 0.6f, true);
    }
    #endregion
}
