/*
 * Intro menu screen that turns a confirm press into starting the last interactable level button in
 * RightScreen. If the saved highest finished level is the last level in LevelSetup, it instead
 * records that level in a persistent CrossLevelData and redirects the button to MenuNC. Escape
 * always does the same redirect, also setting ExitedFromIntro. Activating and deactivating the
 * screen fades the main text and flips the "ziom" tutorial knowledge flag.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using InControl;
using Holoville.HOTween;
using Assets.Scripts.Utilities;

public class IntroScreen : MenuScreen 
{
	void Start()
	{
		Screen.lockCursor = true;
		Cursor.visible = false;
	}

	void Update()
	{
		base.Update();

		if (InputManager.ActiveDevice.Action1.WasPressed || Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
		{
			// Input counts only while this screen is active and navigation is on;
			// IntroPrompterScript.ActivateMenu turns navigation on.
			if(MainMenu.Instance.ActiveScreen == this && MainMenu.Instance.NavigationActive)
			{
                Debug.Log("clicked to enter!");
				TextManager.SetSubtitle(string.Empty,true,true);
				TextManager.THIS.FadeOutMainText(0.1f,false);

                Button b = RightScreen.ButtonsList.FindLast(btn => btn.interactable == true);
                // "nope" is the fallback when the key is absent.
                if((string)SaveManager.Instance.GetValue("highestfinishedLevel", "nope") == LevelSetup.Levels[LevelSetup.Levels.Count - 1].SceneFileName)
                {
                    // The level name is saved before the button's filename is overwritten with
                    // MenuNC. IntroPrompterScript.Start later detects this object and skips the
                    // intro.
                    GameObject crossLevelData = new GameObject("PersistentData", typeof(CrossLevelData));
                    crossLevelData.GetComponent<CrossLevelData>().PrevoiusLevel = b.GetComponent<LevelButtonHandler>().levelFilename;
                    UnityEngine.Object.DontDestroyOnLoad(crossLevelData);
					b.GetComponent<LevelButtonHandler>().levelFilename = "MenuNC";
                }
                b.GetComponent<LevelButtonHandler>().OnLevelButtonClicked(true);
			}
		}

		// Unlike the confirm path, Escape is not gated on the active screen or navigation state.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
            Button b = RightScreen.ButtonsList.FindLast(btn => btn.interactable == true);
            GameObject crossLevelData = new GameObject("PersistentData", typeof(CrossLevelData));
            crossLevelData.GetComponent<CrossLevelData>().PrevoiusLevel = b.GetComponent<LevelButtonHandler>().levelFilename;
			crossLevelData.GetComponent<CrossLevelData>().ExitedFromIntro = true;
            UnityEngine.Object.DontDestroyOnLoad(crossLevelData);

			b.GetComponent<LevelButtonHandler>().levelFilename = "MenuNC";
            b.GetComponent<LevelButtonHandler>().LoadAssignedLevel();
		}
	}

	public override void ActivateScreen()
	{
        TextManager.THIS.FadeInMainText(0.5f);
		// Knowledge is reset to false here and set true on deactivate. The message is requested
		// only while navigation is active.
		TutorialManager.CURRENT.SetPlayerKnowledge("ziom", false);

        if (MainMenu.Instance.NavigationActive)
        {
            TutorialManager.CURRENT.RequestTutorialMessage(MainMenu.Instance.GetIntroTutorialText(), "ziom", 0f, 0.5f);
        }
	}

	public override void DeactivateScreen()
	{
		TextManager.THIS.FadeOutMainText(0.1f,false);
		TutorialManager.CURRENT.SetPlayerKnowledge("ziom", true);
	}
}
