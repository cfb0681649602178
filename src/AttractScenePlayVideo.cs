/*
 * Shows the attract screen and waits for input. Any button, a right trigger past half, or the
 * right bumper resets the story and launches level 1. The press only sets leaveScene, and the
 * launch runs on the next frame. sceneLeft then stops every later Update, so the level is launched
 * only once. The text camera is dark, opaque or 65% see-through, depending on a saved setting.
 */
using UnityEngine;
public class AttractScenePlayVideo : MonoBehaviour {

    MovieTexture mtexture;
    AudioSource maudio;

    bool leaveScene = false;
    bool sceneLeft = false;

    public Camera TextCamera;
    public ExampleVideoPlaybackWrapper VideoPlayback;
    APPsplash attractSplash;

    // Use this for initialization
    void Start()
    {
        GlobalShaderValueControl.Instance.GlobalKaszetaX  = 5f;
        GlobalShaderValueControl.Instance.GlobalKaszetaX = 5f;
        if ((bool)SaveManager.Instance.GetValue("attractBlackBg", false))
        {
            TextCamera.backgroundColor = Color.black;
        }
        else
        {
            TextCamera.backgroundColor = new Color(0f, 0f, 0f, 0.65f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (sceneLeft)
        {
            return;
        }
        if (leaveScene)
        {
            // start the rewind
            if (attractSplash != null)
            {
                attractSplash.Kill();
            }
            SaveManager.Instance.ResetStory();
            SHGUI.current.LaunchLevelViaApp(LevelSetup.GetLevelInfoByID(1), 1f);
            sceneLeft = true;
            return;
        }

        // go to main menu and start the game
        if (InControl.InputManager.ActiveDevice.AnyButton.WasPressed || InControl.InputManager.ActiveDevice.RightTrigger > 0.5f || InControl.InputManager.ActiveDevice.RightBumper.WasPressed)
        {
            leaveScene = true;
        }
    }
}
