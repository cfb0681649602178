using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public static MainMenu Instance;

    public MenuScreen ActiveScreen;               // Screen to start with

    public List<MenuScreen> Screens = new List<MenuScreen>();   // All available screens

    public float MenuMovementSpeed = 6f;            // Speed of moving between screens

    protected float currentX;                       // Interpolated menu x position
    public float destX;                             // Detination x position

    public bool NavigationActive;                   // Whether you can navigate

    // Stuff directly linked to orhers
    public GameObject RightArrow;                   // Arrow in the upper right corner indicating next level
    public GameObject LeftArrow;                    // Arrow in the upper left corner indicating previous level

    public Image FadeoutBlack;                      // Black fadeout
    public Image Floppy;                            // Floppy icon that animates

    private float fadeoutAlpha;                     // Current alpha of the black fadeout
    private float fadeoutAlphaDest;                 // Dest alpha of the black fadeout
    public bool AnyLevelUnlocked;                   // Whether unlocking a level took some changes

    public string clickToStart = "click to start";
    public string clickToContinue = "click to continue";

    

    /// <summary>
    /// Screens must hold at least one entry, since the first one becomes the active screen.
    /// </summary>
    private void Awake()
    {
        Instance = this; // Set instance

        ActiveScreen = Screens[0]; // First screen is active at start

        // Links neighbours so each screen knows where MoveLeft and MoveRight lead; the ends keep
        // null links.
        for (int i = 0; i < Screens.Count; i++) // Init menu screens links
        {
            if (i > 0) //if it's not leftmost screen
            {
                Screens[i].LeftScreen = Screens[i - 1]; // Leave a link to a screen left to it
            }
            if (i < Screens.Count - 1) // If it's not rightmost screen
            {
                Screens[i].RightScreen = Screens[i + 1]; // Leave a link to a screen right to it
            }
        }
        
        currentX = destX; // First screen is "moved" to its destination instantly with no interpolation

        Time.timeScale = 1f; // Set time scale to 1 (it can be different, eg. after pressing X in a level)

        if(Application.isEditor)
        {
            SaveManager.Instance.Load();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    public string GetIntroTutorialText()
    {
        return "click to play";
    }

    // Update is called once per frame
    void Update()
    {
        // Eased towards the target at four times unscaled time, so fading still works with time
        // paused.
        fadeoutAlpha += (fadeoutAlphaDest - fadeoutAlpha) * Time.unscaledDeltaTime * 4f;

        // While navigation is off the menu neither slides nor shows arrows, and arrow keys do
        // nothing.
        if (!NavigationActive)
        {
            // No updates if navigation unavailable
            return;
        }

        // Exponential approach: each frame closes about speed times delta of the gap, e.g. 6 ×
        // 0.016 ≈ 10% at 60 fps.
        currentX += ((destX - currentX) / 1f) * Time.unscaledDeltaTime * MenuMovementSpeed; // Interpolate currentX to destX

        Vector3 newPos = GetComponent<RectTransform>().localPosition; // Set new menu x position

        newPos.x = currentX;

        GetComponent<RectTransform>().localPosition = newPos;  // Apply new position

        // An arrow is shown only when the active screen has a neighbour on that side.
        if (Instance.ActiveScreen.LeftScreen != null)
        {
            LeftArrow.SetActive(true);
        }else
        {
            LeftArrow.SetActive(false);
        }

        if (Instance.ActiveScreen.RightScreen != null)
        {
            RightArrow.SetActive(true);

        }else
        {
            RightArrow.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow) || ((InControl.InputManager.ActiveDevice.DPadLeft.IsPressed && InControl.InputManager.ActiveDevice.DPadLeft.WasPressed)))
        {
            if (Instance.ActiveScreen.LeftScreen != null)
            {
            }
        }

        if (Input.GetKeyDown(KeyCode.RightArrow) || ((InControl.InputManager.ActiveDevice.DPadRight.IsPressed && InControl.InputManager.ActiveDevice.DPadRight.WasPressed)))
        {
            if (Instance.ActiveScreen.RightScreen != null)
            {
            }
        }
    }

    public void Fadeout()
    {
        fadeoutAlphaDest = 1f;
    }

    /// <summary>
    /// Callers must check LeftScreen first; a null neighbour makes ActivateScreen fail.
    /// </summary>
    public void MoveLeft(bool forceInstant = false)
    {
        Instance.ActiveScreen.DeactivateScreen(); // Deactivate current screen
        Instance.ActiveScreen = Instance.ActiveScreen.LeftScreen; // Set new active screen
        Instance.ActiveScreen.ActivateScreen(); // Activate new screen
        // Each screen is 800 units wide, so moving left shifts the menu right by one screen.
        destX += 800f; // Update destination position
        // Moving currentX too skips the slide and jumps straight to the new screen.
        if (forceInstant) currentX += 800f;
    }

    public void MoveRight(bool forceInstant = false)
    {
        Instance.ActiveScreen.DeactivateScreen(); // Deactivate current screen
        Instance.ActiveScreen = Instance.ActiveScreen.RightScreen; // Set new active screen
        Instance.ActiveScreen.ActivateScreen(); // Activate new screen
        // Mirror of MoveLeft: one screen is 800 units, shifted in the other direction.
        destX -= 800f; // Update destination position
        if (forceInstant) currentX -= 800f;
    }
}
