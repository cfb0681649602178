/*
 * Runs the first-launch console intro and decides which startup path to take. Start registers
 * endIntro as the prompter callback and loads save data asynchronously; Update stays idle until
 * OnSaveDataLoaded calls setupIntro. setupIntro redirects to the welcome-back scene after a forced
 * quit, types the scripted console sequence on a first run, or opens the menu at once. endIntro
 * shows the SUPER/HOT overlay, schedules FadeOut after 1.95 s and calls ActivateMenu after
 * prompterFadeoutTime. A CrossLevelData object left by IntroScreen skips the intro and jumps the
 * menu straight to the level list.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Scripts.Utilities;
using Utilities.CameraEffects;

public class IntroPrompterScript : MonoBehaviour {
	float alphaTransitionTime;
	float alphaTransitionProgress;
	bool skipIntro;
	public Image Limited;
	float currentAlpha = 1.0f;
	float destAlpha = 1.0f;
	float prompterFadeoutTime = 2.01f;

	private bool asd = true;

	private bool isSaveDataLoaded;
	private bool tutorial1 = false;
	private bool tutorial2 = false;

	void Start() {
	
		// endIntro is handed to the prompter here and is also called directly below on the return
		// path.
		Prompter.CURRENT.thisConsoleCallback = endIntro;

		// IntroScreen creates CrossLevelData with DontDestroyOnLoad before loading a level, so
		// finding one means the player is coming back. The fade time becomes 0 and the menu
		// scrolls instantly to the last played level.
		if (FindObjectOfType<CrossLevelData> () != null)
		{
			skipIntro = true;
			prompterFadeoutTime = 0;
			endIntro ();
			MainMenu.Instance.MoveRight(true);
			MainMenu.Instance.ActiveScreen.SetFocusOnLastPlayed = true;
			MainMenu.Instance.ActiveScreen.InstantScroll();
			TextManager.THIS.FadeOutMainText(0);
		}

		AchievementSerializer.Instance.Initialize();
		// setupIntro waits for this callback, and Update returns early until it fires.
		SaveManager.Instance.LoadAsync(OnSaveDataLoaded);
	}

	private void OnSaveDataLoaded()
	{
		isSaveDataLoaded = true;
		setupIntro();
	}

	private void DisplaySUPERHOTbatch()
	{
		Prompter.CURRENT.DisplayText("^CrSUPER^Cw.^W4^CrHOT^Cw.^W4", false);
	}

	void Update() {

		if(!isSaveDataLoaded)
			return;

		if(!skipIntro) {
			// Limited is drawn black with alpha 1 - alpha. After FadeOut sets destAlpha 0 with a
			// time of 2.01, at 1.005 s the lerp gives 0.5, so the overlay is half opaque.
			float alpha = Mathf.Lerp(currentAlpha,destAlpha, alphaTransitionProgress/alphaTransitionTime);
			Limited.color = new Color(0,0,0,1-alpha);
			alphaTransitionProgress += Time.unscaledDeltaTime;
			UpdateTutorial();
		}
	}

	public void FadeOut(float time)
	{
		// Storing this flag sends the next setupIntro down the menu branch instead of the console
		// intro.
		SaveManager.Instance.SaveData["WasPlayedBefore"] = true;
		Prompter.CURRENT.SetVolume (25, 0f);
		Prompter.CURRENT.SetVolume (0, 5f);
		Prompter.CURRENT.decay = false;
		destAlpha = 0.0f;
		alphaTransitionTime = time;
		alphaTransitionProgress = 0;

		// Clearing asd stops UpdateTutorial from blanking the subtitle, so the tutorial text
		// queued below is not overwritten.
		asd = false;

		// The tutorial subtitle appears 1 s after FadeOut when the intro is skipped and 6 s after
		// it on a first run.
		float t = skipIntro ? 1f : 6f;

		DelayedInvokeMarshal.Instance.Enqueue(()=>{
			
			TextManager.THIS.ShowSubtitle(MainMenu.Instance.GetIntroTutorialText());
		},t);
	}

	private void UpdateTutorial()
	{
		bool tutorial = false;
		// If both idle timers pass their thresholds, the Enter hint wins because it is set second.
		if(Prompter.CURRENT.noInputWhileWaitingForInputTime > 3)
		{
			TextManager.THIS.ShowSubtitle("type to hack");
			tutorial = true;
		}

		if(Prompter.CURRENT.noInputWhileWaitingForEnterTime > 1.5f)
		{
			TextManager.THIS.ShowSubtitle("enter to execute");
			tutorial = true;
		}

		// Until FadeOut clears asd, an idle-free frame shows a blank subtitle to remove old hints.
		if(!tutorial && asd == true)
		{
			TextManager.THIS.ShowSubtitle(" ");
		}
	}

	private void setupIntro()
	{
		var cs = new ConsoleString();

		// The flag is cleared before the scene load, so the welcome-back scene is shown only once
		// per forced quit.
		if ((bool)SaveManager.Instance.GetValue("forcedQuit", false))
		{
			SaveManager.Instance.SetValue("forcedQuit", false);
			Application.LoadLevel("SEG_WELCOMEBACK");
			return;
		}

		if(!(bool) SaveManager.Instance.GetValue("WasPlayedBefore", false))
		{
			skipIntro = false;;

			cs.AddDialogueLineOther("BLNK","Here you go.^W1 It's a development version^W1, so you'll need to run it from command line.");

			// Capacity and maximum capacity are both 200, so a command longer than 200 characters
			// would make Append throw. The line reads, for example, "run SUPER.HOT -q <quality
			// lowercased> ... -r 1920x1080 --verbose --force-alpha".
			var sb = new System.Text.StringBuilder(200,200);
			sb.Append("run SUPER.HOT -q ").Append(QualitySettings.names[QualitySettings.GetQualityLevel()].ToLower()).Append(" --extern-only -a -r ").Append(Screen.width).Append("x").Append(Screen.height).Append(" --verbose --force-alpha");
			cs.AddCommandInputLine(sb.ToString());

			cs.WaitLong(5)
				.NewLine()
				.AddLine("Loading.^w2.^w9.^w2....^w9..^w9.....^w9....^w9...^w4....^w3...^w9.....^w9....^w9.......................................................................................^w9.^w9.^w9.^w9.^w9......^w9.^w9.............................^w9.^w9.^w9......^w9.^w9.^W3 done.\n")
				.AddLine("^w9Initializing^W2.^W2.^W2.\n")
				.DelayLongPersistant(9)
				.Wait(5)
				.Add("Welcome to ^M1");
				
			Prompter.CURRENT.DisplayText(cs,false);
			
			string c = "^Cx";
			string h = string.Empty;
			// Of the five lines, delay is true only for i = 3, which inserts " ^Cx" before HOT and
			// appends h, which is empty. The "^O" text is sent just before the third line, when i
			// = 2.
			for(int i = 0; i < 5; i++)
			{
				var delay = (i%3==0)&&(i!=0);

				if(i == 2)
					Prompter.CURRENT.DisplayText("^O",false);
				
				Prompter.CURRENT.DisplayText("SUPER^W4" + ((delay)?" " + c:string.Empty) + "HOT" + ((delay)?(string.Empty + h):string.Empty) + "^W4",false);
			}
		}
		else
		{
			skipIntro = true;
			Prompter.CURRENT.DisplayText("^O",false);
			ActivateMenu();
		}
	}

	void endIntro() {

		if(CameraEffectsManager.Instance == null)
		{
			Debug.Log("cos sie zjebalo");
		}

		// On a first run, a sound-only overlay plays and then chains into DisplaySHFullScreen. On
		// later runs the words appear at once.
		if(!(bool) SaveManager.Instance.GetValue("WasPlayedBefore", false))
		{
			DisplaySHFullScreenStartSoundOnly();
		}
		else
		{
			DisplaySHFullScreen();
		}

		// FadeOut starts 1.95 s after the overlay. ActivateMenu follows after prompterFadeoutTime,
		// which is 2.01 by default and 0 on the skip path.
		DelayedInvokeMarshal.Instance.Enqueue(()=>{
			FadeOut(prompterFadeoutTime);
		},1.95f);

		Invoke("ActivateMenu", prompterFadeoutTime);
	}

	public void DisplaySHFullScreenStartSoundOnly()
	{

		var overlayWords = new System.Collections.Generic.List<OverlayWord>();
		
		AudioClip s = AudioManager.AudioClips["Sounds/Source/super2"];
		AudioClip h = AudioManager.AudioClips["Sounds/Source/hot2"];

		for(int i = 0; i < 1; i++)
		{
			// The words are empty strings, so only the two sounds play. DisplaySHFullScreen is
			// passed as the callback that follows.
			overlayWords.Add(new OverlayWord(string.Empty).SetAnimationType((TextOverlayAnimationTypes.NoEffect), 2f).SetFont((TextOverlayFonts.RobotoThin)).SetAudio(s).SetSizeScale(0.9f).SetColor(Color.white).SetBlackFading(false));
			overlayWords.Add(new OverlayWord(string.Empty).SetAnimationType((TextOverlayAnimationTypes.NoEffect), 2f).SetFont((TextOverlayFonts.RobotoBold)).SetAudio(h).SetColor(Color.white).SetBlackFading(false));
		}
		
		TextManager.Display(overlayWords.ToArray(),DisplaySHFullScreen);
	}
	
	public void DisplaySHFullScreen()
	{
		
		var overlayWords = new System.Collections.Generic.List<OverlayWord>();
		
		AudioClip s = AudioManager.AudioClips["Sounds/Source/super2"];
		AudioClip h = AudioManager.AudioClips["Sounds/Source/hot2"];
		
		for(var i = 0; i < 1; i++)
		{
			overlayWords.Add(new OverlayWord("SUPER").SetAnimationType((TextOverlayAnimationTypes.NoEffect), 2f).SetFont((TextOverlayFonts.RobotoThin)).SetAudio(s).SetSizeScale(0.9f).SetColor(Color.white).SetBlackFading(false));
			overlayWords.Add(new OverlayWord("HOT").SetAnimationType((TextOverlayAnimationTypes.NoEffect), 1.8f).SetFont((TextOverlayFonts.RobotoBold)).SetAudio(h).SetColor(Color.white).SetBlackFading(false));
		}

		// The method passes itself as the callback, so each time TextManager invokes it, the
		// SUPER/HOT pair is queued again.
		TextManager.Display(overlayWords.ToArray(),DisplaySHFullScreen);
	}

	public void ActivateMenu()
	{
		MainMenu.Instance.NavigationActive = true;
	}
}
