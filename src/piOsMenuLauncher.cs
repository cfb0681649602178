using UnityEngine;

/// <summary>
/// Sits in the menu scene and opens it: the first-boot sequence for a new (or reset) player,
/// otherwise the piOS menu itself.
/// </summary>
public class piOsMenuLauncher : MonoBehaviour
{
    /// <summary>
    /// Set by a soft reset, so the next menu start runs the first-boot sequence again.
    /// </summary>
    public static bool ForceFirstLaunch = false;

    void Start()
    {
        if (ForceFirstLaunch || !(bool)SaveManager.Instance.GetValue(SaveManager.WasPlayedBefore, false))
        {
            ForceFirstLaunch = false;
            SHGUI.current.LaunchLevelViaApp("FirstLaunch");
            return;
        }
        gameObject.AddComponent<piOsMenu>().ForceStart();
    }
}
