/*
 * Runs a one-time secret terminal: on activation it records the secret as unlocked in the save
 * data, freezes time, fades the music and launches a named SHGUI app. Update watches the launched
 * view and, once it has faded out or been removed, restores audio and time, then removes both this
 * component and its ActivatorPickup so it cannot run again.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ActivatorPickup))]
public class TerminalActivator : MonoBehaviour
{
	public int SecretNumber = 1;
	public bool withBackground = true;
	public string SHGUIApp;

	private SHGUIview view;
	private Hoverer hoverer;
	private bool secretFound;
	private GameObject[] allGameObjects;

	private void Start()
	{
		hoverer = this.GetComponentInChildren<Hoverer>();
		if (hoverer != null)
			hoverer.HoverAvailable(true);
	}
	

	private void Update()
	{
		// Closing is detected when the fade drops below 0.05 while fading out, or when the view is
		// flagged for removal.
		if (this.view != null && ((this.view.fade < 0.05f && this.view.fadingOut) || this.view.remove))
	  {
			LevelFlowControl.Instance.AudioFadeInSubmasterChannel();
			LevelFlowControl.Instance.ExitFromSHApp();
			this.view = null;
			TimeControl.forcedTimeScale = -1f;
			UnityEngine.Object.Destroy(this);
	    UnityEngine.Object.Destroy(this.GetComponent<ActivatorPickup>());
	  }
	}

	public void OnActivate()
	{
		if (CameraManager.Instance.IsPhotoModeActive() == true)
			return;
		
		// Activation is ignored in photo mode; if the secret was already found, only an error
		// sound plays.
		if (secretFound)
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Terminal_Error"], new Vector3?(this.transform.position), 0.3f, AudioManager.Instance.mixerInterfaceSFX, 128, false, false, true);
		else if (SHGUIApp != string.Empty)
		{
			  // The save key joins the scene file name, the secret number and "unlocked": scene
			  // "Lab" with SecretNumber 2 gives "Lab2unlocked".
			  SaveManager.Instance.SetValue(LevelSetup.CurrentLevelInfo.SceneFileName + this.SecretNumber + "unlocked", true);
			  AudioManager.Instance.PlayClip(AudioManager.AudioClips["SecretActivated"], new Vector3?(), 0.3f, AudioManager.Instance.mixerInterfaceSFX, 128, true);
			  AudioManager.Instance.AudioFadeOutSubmasterChannel();
			  this.allGameObjects = UnityEngine.Object.FindObjectsOfType(typeof (GameObject)) as GameObject[];
			  for (int index = 0; index < this.allGameObjects.Length; ++index)
			  {
			    // Every object whose name contains "R_Mus" is faded out over 0.5 s and destroyed.
			    if (this.allGameObjects[index].name.Contains("R_Mus"))
			      AudioManager.Instance.FadeoutAndDestroy(this.allGameObjects[index], 0.5f);
			  }
			  TimeControl.forcedTimeScale = 0.0f;
			  LevelFlowControl.Instance.PrepareForRunningSHApp(true, true);
			  this.view = SHGUI.current.LaunchAppByName(this.SHGUIApp);
			  this.view.shouldCloseOnClick = false;
			  if (this.hoverer != null)
			    this.hoverer.HoverAvailable(false);
			  // Set last, so any later activation while this component exists plays the error
			  // sound instead.
			  this.secretFound = true;
		}
	}

}
