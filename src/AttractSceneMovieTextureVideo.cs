/*
 * Loops the movie texture and its audio on the attract screen and sets the text camera's
 * background from a saved setting. It also queues a splash view. Any press stops the video and
 * hides it. On the next frame, the splash is closed, the story is reset and level 1 is launched.
 * After that, the sceneLeft latch keeps the launch from running twice.
 */
using UnityEngine;
public class AttractSceneMovieTextureVideo : MonoBehaviour {

    MovieTexture mtexture;
    AudioSource maudio;

    bool leaveScene = false;
    bool sceneLeft = false;

    public Camera TextCamera;
    public BlitRenderTexture BlitRenderTexture;
    APPsplash attractSplash;

	// Use this for initialization
	void Start () {
        // The renderer's main texture has to be a MovieTexture, otherwise the cast throws.
        mtexture = (MovieTexture)gameObject.GetComponent<MeshRenderer>().material.mainTexture;
        maudio = gameObject.GetComponent<AudioSource>();

        mtexture.loop = true;
        maudio.loop = true;

        mtexture.Play(); maudio.Play();
        if((bool)SaveManager.Instance.GetValue("attractBlackBg",false))
        {
            TextCamera.backgroundColor = Color.black;
        }
        else
        {
            // When the saved setting is absent or false, the background is 65% opaque black, so
            // the video shows through.
            TextCamera.backgroundColor = new Color(0f,0f,0f,0.65f);
        }

        attractSplash = new APPsplash();

        attractSplash.SHSpeed = 2f;
        SHGUI.current.AddViewToQueue(attractSplash);
	}
	
	// Update is called once per frame
	void Update () {
        // This restarts the audio if it has stopped, even after the video has been stopped for
        // leaving the scene.
        if(!maudio.isPlaying)
        {
            maudio.time = 0f;
            maudio.Play();
        }
        if(sceneLeft)
        {
            return;
        }
        // The leave runs one frame after the input that asked for it.
        if(leaveScene)
        {
            // start the rewind
            attractSplash.Kill();
            SaveManager.Instance.ResetStory();
            SHGUI.current.LaunchLevelViaApp(LevelSetup.GetLevelInfoByID(1),1f);
            sceneLeft = true;
            return;
        }

        // go to main menu and start the game
        if(InControl.InputManager.ActiveDevice.AnyButton.WasPressed || InControl.InputManager.ActiveDevice.RightTrigger > 0.5f || InControl.InputManager.ActiveDevice.RightBumper.WasPressed) 
        {
            mtexture.Stop();
            maudio.Stop();
            gameObject.GetComponent<MeshRenderer>().enabled = false;
            leaveScene = true;
            BlitRenderTexture.enabled = false;
        }
	}
}
