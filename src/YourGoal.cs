/*
 * Plays the BlackMenuIn camera effect and queues the goal screen. Update does nothing.
 */
using Utilities;
using UnityEngine;
using Utilities.CameraEffects;

public class YourGoal : ConsoleScriptBase
{
    void Start()
    {
        CameraEffectsManager.Instance["BlackMenuIn"].Play();
        SHGUI.current.AddViewToQueue(new APPthisisyourgoal());
    }

    void Update()
    {
    }

}
