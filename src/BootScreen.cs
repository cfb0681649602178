/*
 * Plays the black menu-in effect, then queues the boot screen followed by the next-level
 * transition.
 */
using Utilities.CameraEffects;

public class BootScreen : ConsoleScriptBase
{
    void Start()
    {
        CameraEffectsManager.Instance["BlackMenuIn"].Play();
        SHGUI.current.AddViewToQueue(new APPbootscreen(false));
        SHGUI.current.AddViewToQueue(new APPnextlevel(string.Empty));
    }

    void Update()
    {
    }
}
