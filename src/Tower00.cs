/*
 * Shows an interactable "LAST STOP" popup on top of the view stack with no display wait, then sets
 * up a loading tunnel with direction true, timeout 15 and maximum fade-in speed.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class Tower00 : ConsoleScriptBase
{
    void Start()
    {
        var popup = new APPingamepopup("LAST STOP", SHAlign.Center) {moveToTop = true,waitBeforeDisplay = 0};
        popup.SetInteractable();

        SHGUI.current.AddViewOnTop(popup);

        AppLoadingTunnel t = new AppLoadingTunnel();
        t.direction = true;
        t.timeout = 15;
        t.overrideFadeInSpeed = float.MaxValue;
    }

    void Update()
    {
    }
}
