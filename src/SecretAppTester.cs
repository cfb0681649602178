/*
 * Plays the BlackMenuIn camera effect, then queues an instance of the SHGUIview type named by
 * appName, followed by a next-level view.
 */
using UnityEngine;
using Utilities.CameraEffects;

public class SecretAppTester : ConsoleScriptBase
{
    public string appName = "APPsecretchat1";

    void Start()
    {
        CameraEffectsManager.Instance["BlackMenuIn"].Play();

        System.Type type = System.Type.GetType(appName);
        // If the name does not resolve to a type, only the next-level view is queued.
        if (type != null)
        {
            SHGUIview view = System.Activator.CreateInstance(type) as SHGUIview;
            SHGUI.current.AddViewToQueue(view);
        }

        SHGUI.current.AddViewToQueue(new APPnextlevel(""));
    }

    void Update()
    {
    }
}
