/*
 * Shows a launching message and starts a WWW download of the given asset bundle URL; on an Update
 * once the bundle is available, it drops the downloader and loads the named scene.
 */
using UnityEngine;

public class APPuserlevel : SHGUIview
{

    string sceneName;
    string bundleURL;
    WWW downloader;

    public APPuserlevel(string bundleURL, string sceneName)
    {
        this.sceneName = sceneName;
        this.bundleURL = bundleURL;

        AddSubView(new SHGUItext("launching user level " + bundleURL, 0, 0).BreakTextForLineLength(SHGUI.current.resolutionX));

        downloader = new WWW(bundleURL);
    }

    public override void Update()
    {
        base.Update();
        if (downloader != null && downloader.assetBundle != null)
        {
            AssetBundle bundle = downloader.assetBundle;
            downloader = null;
            Application.LoadLevel(sceneName);
        }
    }

}
