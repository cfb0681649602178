using UnityEngine;

public class LevelButtonHandler : MonoBehaviour
{
    public string levelFilename = string.Empty;

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void OnLevelButtonClicked(bool force = false)
    {
        // The click only counts on the active screen unless forced, and never while navigation is
        // locked.
        if (MainMenu.Instance.ActiveScreen == GetComponentInParent<MenuScreen>() || force)
        {
            if (MainMenu.Instance.NavigationActive)
            {
                LoadAssignedLevel();
            }
        }
    }

    /// <summary>
    /// Fades out and locks navigation first, then loads after 0.25 s so the fade has time to show.
    /// </summary>
    public void LoadAssignedLevel()
    {
        TutorialManager.CURRENT.SetPlayerKnowledge("ziom", true);
        MainMenu.Instance.Fadeout();
        MainMenu.Instance.NavigationActive = false;
        // Invoke runs on scaled time, so a time scale of zero would stall the load.
        Invoke("LoadLevel", 0.25f);
    }

    private void LoadLevel()
    {
        // LevelSetup.Awake takes the level from CurrentLevelInfo, which still names the scene before the menu;
        // MenuScreen names the button after the level's unique name (a scene may hold several levels).
        LevelSetup.CurrentLevelInfo = LevelSetup.GetLevelInfoByUniqueSHName(name);
        Application.LoadLevel(levelFilename);
    }
}
