/*
 * Runs an endless arena from start to the end-of-run summary. Start loads the modifier definitions
 * into the shared static MODS list, redirects the camera death handlers, and gathers the arenas
 * still locked. Update is then a per-frame state machine. In Game it ticks the timed or kill-race
 * rules, announces unlocks and opens the summary on death; in Summary or Modifiers it waits for
 * input to go to the menu, restart, or close the modifier console. ShowEndlessSummary records
 * personal bests, removes enemies and spawners, starts replay playback or the summary camera, and
 * adds the summary view once.
 */
using UnityEngine;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using Utilities.CameraEffects;
using Assets.Scripts.Utilities;
using Assets.Scripts.Utilities.Replays;

public class EndlessControl : MonoBehaviour
{
	/// <summary>
	/// Modifier definitions parsed from the GameData resource. Being static, it is filled by the
	/// first instance and reused by later ones. Each element supplies the id, name, longName,
	/// boolName and killsRequired attributes read in this class.
	/// </summary>
	public static List<XElement> MODS;

	/// <summary>
	/// Selects the rules that StartEndless and OtherModesUpdate apply; Standard has no timer and no
	/// kill target.
	/// </summary>
	public EndlessControl.EndlessMode CurrentMode = EndlessControl.EndlessMode.Standard;
	/// <summary>
	/// When true, the timed and race clocks advance on unscaled time, so slowed game time does not
	/// slow them.
	/// </summary>
	public bool isTimedRealTime;

	/// <summary>
	/// Starting budget for TimedLimited on scaled time; realTimedModeTime is used instead when
	/// isTimedRealTime is set.
	/// </summary>
	public float timedModeTime = 20f;
	public float realTimedModeTime = 60f;
	/// <summary>
	/// Kills needed in RaceToKillCount before the run ends as completed.
	/// </summary>
	public int raceToKillCount = 20;

	private bool isTimed;
	/// <summary>
	/// Set only when the race target is reached. The summary reports failed whenever it is still
	/// false, which includes every Standard and TimedLimited run.
	/// </summary>
	private bool raceCompleted;
	private int currentKillCount;
	private bool timerStarted;

	/// <summary>
	/// Counts down in TimedLimited and up from zero in RaceToKillCount; the summary reads it as the
	/// run's time.
	/// </summary>
	private float endlessTime = 30f;
	public EndlessControl.EndlessControlState state;
	private List<string> ModifiersUnlockedInCurrentGame = new List<string>();
	private List<string> NextUnlockableModifiers = new List<string>();
	/// <summary>
	/// Endless levels that are locked, can be unlocked and need no finished story; Update polls
	/// them to detect an unlock during the run.
	/// </summary>
	private List<LevelInfo> NextUnlockableEndless = new List<LevelInfo>();
	private Camera SummaryCamera;
	private Vector3 SummaryCameraOriginalPos;
	private int NextUnlockAt;
	private bool ShowNextUnlockOnSummary;
	/// <summary>
	/// Set when an arena or mode unlocks during the run, and handed to the summary view.
	/// </summary>
	private bool ShowNextEndlessOnSummary;
	private bool ShowNextEndlessModeOnSummary;
	/// <summary>
	/// One-frame flags raised inside Update's unlock loop and consumed after it, so SetupNextUnlock
	/// clears the list only once the loop over it has finished.
	/// </summary>
	private bool EndlessUnlocked;
	private bool EndlessModeUnlocked;
	/// <summary>
	/// Created at most once per instance, so repeated ShowEndlessSummary calls (on death and on
	/// upload finish) do not stack views.
	/// </summary>
	private APPendlesssummary summaryApp = null;
	
	void Start()
	{
		name = "EndlessControl";
		// MODS must be loaded before Update's first frames, because ShowActiveModifiers looks up
		// entries by boolName.
		LoadGameData();
		state = EndlessControl.EndlessControlState.Game;
		SummaryCamera = GameObject.Find("SummaryCamera").GetComponent<Camera>();
		// Base position around which Update bobs the camera while the summary is shown.
		SummaryCameraOriginalPos = SummaryCamera.transform.position;
		if (SummaryCamera != null)
		{
			SummaryCamera.enabled = false;
		}
		PrepareEndlessMode();
		LevelSetup.CurrentLevelInfo.LoadLevelKillInfo();
		SetupNextUnlock();
		LevelSetup.newEndlessUnlocked = false;
		// The summary also opens when a replay upload finishes; ShowEndlessSummary creates no
		// second view in that case.
		KillstagramController.Instance.UploadFinished += ShowEndlessSummary;
	}
	
	/// <summary>
	/// Rebuilds the list from scratch. Clearing it first keeps repeat calls from adding duplicates
	/// and drops levels that have since been unlocked.
	/// </summary>
	void SetupNextUnlock()
	{
		NextUnlockableEndless.Clear();
		for (int i = 0; i < LevelSetup.EndlessLevels.Count; i++)
		{
			LevelInfo level = LevelSetup.EndlessLevels[i];
			if (level.endlessInfo.isPossibleToUnlock && !level.endlessInfo.storyFinishedRequired && level.endlessInfo.isLocked)
			{
				NextUnlockableEndless.Add(level);
			}
		}
	}

	/// <summary>
	/// Reads every public bool field of GameplayModifiers by reflection on the CURRENT instance and
	/// maps each enabled one to its localized longName through MODS. With one enabled modifier
	/// nothing is queued. With two or more, subtitle looping is switched off and each name is
	/// queued as an uptitle.
	/// </summary>
	void ShowActiveModifiers()
	{
		FieldInfo[] modifiers = typeof(GameplayModifiers).GetFields();
		List<string> list = new List<string>();
		for (int i = 0; i < modifiers.Length; i++)
		{
			if (modifiers[i].FieldType == typeof(bool))
			{
				bool enabled = (bool)modifiers[(i)].GetValue(GameplayModifiers.CURRENT);
				if (enabled)
				{
					// Every enabled bool field needs a MODS entry with a matching boolName,
					// because the result of Find is dereferenced directly.
					list.Add(MODS.Find(m => m.Attribute("boolName").Value == modifiers[(i)].Name).Attribute("longName").Value.T());
				}
			}
		}
		if (list.Count > 0)
		{
			TextManager.THIS.LoopSubtitles = false;
			if (list.Count == 1)
			{
				return;
			}
			foreach (var item in list)
			{
				TextManager.AddUptitleToQueue(item);
			}
		}
	}

	/// <summary>
	/// Starts at 1 and is decremented on every Game frame, so ShowActiveModifiers runs once, on the
	/// second Game frame. After that the value is negative and never matches again.
	/// </summary>
	int counter = 1;
	
	void Update()
	{
		if (state == EndlessControl.EndlessControlState.Game)
		{
			// Checked on every Game frame; ShowEndlessSummary switches state to Summary, so later
			// frames leave this branch.
			if (PlayerActions.CURRENT.state == PlayerState.Dead)
			{
				ShowEndlessSummary();
			}
			OtherModesUpdate();

			// Unlocks are re-checked only on frames where the run's kill count has changed since
			// the last check; levelKillCount caches that count.
			if (levelKillCount != LevelSetup.CurrentGameKills)
			{
				for (int i = 0; i < NextUnlockableEndless.Count; i++)
				{
					LevelInfo l = NextUnlockableEndless[i];
					// A level that was locked when the list was built and is now unlocked counts
					// as unlocked during this run. Standard-mode levels announce a new arena,
					// other modes a new mode.
					if (!l.endlessInfo.isLocked)
					{
                        if ((int)l.Mode == (int)EndlessControl.EndlessMode.Standard)
                        {
                            TextManager.DisplayQuick("EndlessControl.01.NEW_ENDLESS_ARENA_UNLOCKED".T(), 1.5f);
                            this.EndlessUnlocked = true;
                        }
                        else
                        {
                            TextManager.DisplayQuick("EndlessControl.03.NEW_ENDLESS_MODE_UNLOCKED".T(), 1.5f);
						    this.EndlessModeUnlocked = true;
                        }
						TextManager.THIS.LoopUptitles = false;
						AudioManager.Instance.PlayClip(AudioManager.AudioClips["NewEndlessUnlocked"], null, 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false);
						TextManager.SetUptitleColor(Color.red);
					}
				}
				levelKillCount = LevelSetup.CurrentGameKills;
			}

			// Rebuilding the list drops the now-unlocked level, so it is not announced again on
			// the next kill.
			if (EndlessUnlocked)
			{
				EndlessUnlocked = false;
				SetupNextUnlock();
				ShowNextEndlessOnSummary = true;
				LevelSetup.newEndlessUnlocked = true;
			}

			if (EndlessModeUnlocked)
			{
				EndlessModeUnlocked = false;
				SetupNextUnlock();
				ShowNextEndlessModeOnSummary = true;
				LevelSetup.newEndlessUnlocked = true;
			}
			if (counter == 0)
			{
				ShowActiveModifiers();
			}
			counter--;

		}
		else
		{
			// Outside Game the summary camera bobs 0.05 units up and down on unscaled time.
			// sin(t/3) repeats every 6π, about 18.8 seconds.
			SummaryCamera.transform.position = SummaryCameraOriginalPos + Vector3.up * Mathf.Sin(Time.unscaledTime / 3f) * 0.05f;

			// end of game
			if (state == EndlessControl.EndlessControlState.Summary)
			{
				// Back (Action2) or Start returns to the main menu. The hotswitch effect plays
				// reversed at 4x speed, the hotswitch terminal app opens after 0.1 s and the menu
				// launches after 0.6 s through delayed invokes.
				if (InControl.InputManager.ActiveDevice.Action2.WasPressed || InControl.InputManager.ActiveDevice.GetControl(InControl.InputControlType.Start).WasPressed)
				{
					// AllowNextLevel gates every exit from the summary, including both restart
					// paths.
					if(BralarixPlayer.Current.AllowNextLevel())
					{

						CameraManager.Instance.SetStandardCamera();
						TextManager.THIS.Clear();
						TextManager.THIS.Active = false;
						CameraEffectsManager.Instance["HotswitchRealtime"].TimeScale = 4f;
						CameraEffectsManager.Instance["HotswitchRealtime"].Play(Utilities.CameraEffects.PlayMode.Reversed);
						DelayedInvokeMarshal.Instance.Enqueue(delegate 
						{
							CyberspaceFlowControl.PrepareForAsciiOverlay();
							AppHotswitch appHotswitch = SHGUI.current.LaunchAppByName("AppHotswitch") as AppHotswitch;
							appHotswitch.IsFilling = true;
							appHotswitch.PlayScrambleOutSound();
						}, 0.1f);
						DelayedInvokeMarshal.Instance.Enqueue(delegate
						{
							SHGUI.current.TurnBackgroundOn();
							TextManager.THIS.Clear();
							SaveManager.Instance.SetValue("menuStartInterpolator", "TerminalIn");
							SHGUI.current.LaunchLevelAppTunnels("SHMenu", false);
						}, 0.6f);

                    }
				}
				// Enter restarts the level. The component destroys itself and returns, so the rest
				// of this Update does not also act on the old run.
				if(Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
				{

					if(BralarixPlayer.Current.AllowNextLevel())
					{
						LevelSetup.RestartLevel();
					    Destroy(this);
					    return;
					}
				}
				
				// Uses IsPressed rather than WasPressed, so a button held down restarts as soon as
				// AllowNextLevel permits.
				if (InControl.InputManager.ActiveDevice.RightBumper.IsPressed || InControl.InputManager.ActiveDevice.Action1.IsPressed)
				{
					
					if(BralarixPlayer.Current.AllowNextLevel())
					{
						LevelSetup.RestartLevel();
					    Destroy(this);
					    return;
					}
				}
			}
			else if (state == EndlessControl.EndlessControlState.Modifiers)
			{
				// While the modifier console is open, subtitles and uptitles are blanked every
				// frame; Escape goes back to Summary and clears the console.
				TextManager.SetSubtitle(string.Empty, true, true);
				TextManager.SetUptitle(string.Empty, true, false);
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					state = EndlessControl.EndlessControlState.Summary;
					HideModifiersConsole();
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the mode's opening text and starts the clock for the two timed modes. OtherModesUpdate
	/// is called once straight away so the timer text appears on the first frame.
	/// </summary>
	public void StartEndless()
	{
		if (CurrentMode == EndlessControl.EndlessMode.Standard)
		{
			List<string> flavors = "EndlessControl.list.05.IT_NEVER_ENDS__ENDLESS__KEEP_GOING".ListT();
			// Random.Range with int bounds excludes the upper bound, so any index from 0 to
			// Count-1 can be picked.
			string toDisplay = flavors[Random.Range(0, flavors.Count)];
			TextManager.DisplayQuick(toDisplay, 0.4f);
		}
		else if (CurrentMode == EndlessControl.EndlessMode.TimedLimited)
		{
			timerStarted = true;
			if (isTimedRealTime)
			{
				endlessTime = realTimedModeTime;
			}
			else
			{
				endlessTime = timedModeTime;
			}
			// The cast truncates the seconds shown; a budget of 20 displays 20.
			TextManager.DisplayQuick(string.Format("EndlessControl.06.YOU_HAVE_0_SECONDS".T(), (int)endlessTime), 0.4f);
			OtherModesUpdate();
		}
		else if (CurrentMode == EndlessControl.EndlessMode.RaceToKillCount)
		{
			timerStarted = true;
			if (isTimedRealTime)
			{
				endlessTime = 0f;
			}
			else
			{
				endlessTime = 0f;
			}
			TextManager.DisplayQuick(string.Format("EndlessControl.07.YOU_NEED_0_KILLS".T(), raceToKillCount), 0.8f);
			OtherModesUpdate();
		}
	}
	/// <summary>
	/// Per-frame rules for the non-Standard modes; in Standard mode nothing happens here.
	/// </summary>
	void OtherModesUpdate()
	{
		if (CurrentMode == EndlessControl.EndlessMode.TimedLimited)
		{
			if (isTimedRealTime)
			{
				endlessTime -= Time.unscaledDeltaTime;
			}
			else
			{
				endlessTime -= Time.deltaTime;
			}
			// endingDisplayed limits the time-up to one Kill call per run. Clamping to zero keeps
			// the timer text from going negative; the player is killed at a point 2 units in front
			// of the camera.
			if (endlessTime < 0f && !endingDisplayed)
			{
				endingDisplayed = true;
				isTimed = false;
				endlessTime = 0f;
				TextManager.DisplayQuick("EndlessControl.08.TIME_S_UP".T(), 0.4f);
				PlayerActions.CURRENT.LaughsInTheFaceOfDeath = false;
				PlayerActions.CURRENT.Kill(CameraManager.Instance.CurrentCameraTransform.position + CameraManager.Instance.CurrentCameraTransform.forward * 2f, false);
			}
			if (PlayerActions.CURRENT.IsDead())
			{
				isTimed = false;
			}
			// The timer line is shown only while no other text is on screen and the player is
			// alive; otherwise it is hidden.
			if (TextManager.THIS.IsClean() && !PlayerActions.CURRENT.IsDead())
			{
				if (isTimedRealTime)
				{
					TextManager.SetStaticTimer("EndlessControl.10.REAL_TIME_LEFT".T() + endlessTime.ToString("0.00") + "s", true);
				}
				else
				{
					TextManager.SetStaticTimer("EndlessControl.11.TIME_LEFT".T() + endlessTime.ToString("0.00") + "s", true);
				}
			}
			else
			{
				TextManager.SetStaticTimer(string.Empty, false);
			}
		}
		else if (CurrentMode == EndlessControl.EndlessMode.RaceToKillCount)
		{
			// The race clock runs only while the player is alive, so endlessTime stops at the
			// moment of death and becomes the run's time.
			if (!PlayerActions.CURRENT.IsDead())
			{
				if (isTimedRealTime)
				{
					endlessTime += Time.unscaledDeltaTime;
				}
				else
				{
					endlessTime += Time.deltaTime;
				}
			}
			int zombiesCount = BriraroAiManager.CURRENT.controllers.Count;
			// Kills are inferred from a drop in the controller count since last frame; a rise from
			// new spawns adds nothing. For example, 7 last frame and 5 now counts 2 kills.
			if (zombiesCount < enemyCountLastFrame)
			{
				//Zombies killed
				int dif = enemyCountLastFrame - zombiesCount;
				if (dif > 0)
				{
					currentKillCount += dif;
					int remaining = raceToKillCount - currentKillCount;
					// The clamp makes an overshoot, such as 21 kills against a target of 20, read
					// 0 rather than -1, so the race still ends.
					remaining = Mathf.Clamp(remaining, 0, int.MaxValue);
					if (!PlayerActions.CURRENT.IsDead())
					{
						if (remaining != 0)
						{
							TextManager.DisplayQuick(string.Empty + remaining, 0.4f);
						}
						else
						{
							// Reaching the target ends the run by killing the player, and
							// raceCompleted marks the summary as not failed.
							TextManager.DisplayQuick("EndlessControl.12.ENOUGH".T(), 0.4f);
							raceCompleted = true;
							PlayerActions.CURRENT.LaughsInTheFaceOfDeath = false;
							PlayerActions.CURRENT.Kill(CameraManager.Instance.CurrentCameraTransform.position + CameraManager.Instance.CurrentCameraTransform.forward * 2f, false);
						}
					}
				}
			}
			enemyCountLastFrame = zombiesCount;
			
			if (TextManager.THIS.IsClean())
			{
				if (isTimedRealTime)
				{
					TextManager.SetStaticTimer("EndlessControl.14.REAL_TIME_ELAPSED".T() + endlessTime.ToString("0.00") + "s", true);
				}
				else
				{
					TextManager.SetStaticTimer("EndlessControl.15.TIME_ELAPSED".T() + endlessTime.ToString("0.00") + "s", true);
				}
			}
			else
			{
				TextManager.SetStaticTimer(string.Empty, false);
			}
		}
	}

	/// <summary>
	/// Writes the modifier list to the prompter, optionally toggling one modifier by id or
	/// resetting all of them first. It proceeds only from Summary, switching to Modifiers; from any
	/// other state it only clears the prompter. A modifier is locked while total kills are below
	/// its killsRequired; locked modifiers are forced off and masked.
	/// </summary>
	void ShowModifiersConsole(int toggleMod = -1, bool resetAll = false)
	{
		HideModifiersConsole();
		if (state == EndlessControl.EndlessControlState.Summary)
		{
			state = EndlessControl.EndlessControlState.Modifiers;
		}
		else
		{
			return;
		}
		FieldInfo[] fields = typeof(GameplayModifiers).GetFields();
		List<FieldInfo> list = fields.ToList();
		ConsoleString console = new ConsoleString();
		bool changed = false;
		int modID = 0;
		string modIDString = string.Empty;
		string modName = string.Empty;
		string modBoolName = string.Empty;
		int modKillsReq = 0;
		int totalKills = (int)SaveManager.Instance.GetValue("totalKills", 0);
		for (int i = 0; i < MODS.Count; i++)
		{
			modIDString = MODS[i].Attribute("id").Value;
			// int.Parse throws on a non-numeric id or killsRequired attribute.
			modID = int.Parse(modIDString);
			modName = MODS[i].Attribute("name").Value.T();
			modBoolName = MODS[i].Attribute("boolName").Value;
			modKillsReq = int.Parse(MODS[i].Attribute("killsRequired").Value);
			bool lockedNow = totalKills < modKillsReq;

			// Each MODS entry is bound to the GameplayModifiers field named by its boolName; an
			// entry with no such field is logged and skipped.
			FieldInfo field = list.Find(delegate(FieldInfo f)
			{
				return f.Name == modBoolName;
			});

			if (field == null)
			{
				Debug.Log("problem with: " + modName);
				continue;
			}
			// Toggling applies only to unlocked modifiers, and the new value is stored in the save
			// under the field's name.
			if (toggleMod == modID && !lockedNow)
			{
				field.SetValue(GameplayModifiers.CURRENT, !(bool)field.GetValue(GameplayModifiers.CURRENT));
				SaveManager.Instance.SetValue(field.Name, (bool)field.GetValue(GameplayModifiers.CURRENT));
				changed = true;
			}
			// Locked modifiers are switched off and saved as off, even if a save had them enabled.
			if (resetAll || lockedNow)
			{
				field.SetValue(GameplayModifiers.CURRENT, false);
				SaveManager.Instance.SetValue(field.Name, (bool)field.GetValue(GameplayModifiers.CURRENT));
				changed = true;
			}
			
			bool enabled = (bool)field.GetValue(GameplayModifiers.CURRENT);
			// ^Cr marks an enabled modifier and ^Cw a disabled one.
			string colour = (!enabled) ? "^Cw" : "^Cr";
			console.Add(colour);
			if (lockedNow)
			{
				// Every word character becomes a dot. For example, id 3 becomes "... " and "Big
				// Heads" becomes "... .....", while an unlocked id 3 shows as "[3] ".
				Regex regex = new Regex(@"[\w]");
				modName = regex.Replace(modName, ".");
				modIDString = regex.Replace(modIDString, ".");
				modIDString = "." + modIDString + ". ";
			}
			else
			{
				modIDString = "[" + modIDString + "] ";
			}
			console.Add(modIDString);
			console.Add(modName);
			if (i != fields.Length - 1)
			{
				console.Add("^Cw ### ");
			}
		}
		// Saved once after the loop rather than on every change.
		if (changed)
		{
			SaveManager.Instance.Save();
		}

		console.Add(string.Format("EndlessControl.16.N_NNEXT_UNLOCK_IN_0_KILLS_N_NTYPE".T(), NextUnlockAt - totalKills));
		Prompter.CURRENT.baseSpeed = 15;
		Prompter.CURRENT.decay = false;
		Prompter.CURRENT.waitForActualInput = false;
		Prompter.CURRENT.thisExecuteCallback = null;
		// The callback is cleared before being added, so reopening the console does not register
		// onExecuteConsole more than once.
		Prompter.CURRENT.thisExecuteCallback += new Prompter.ExecuteCallback(this.onExecuteConsole);
		Prompter.CURRENT.DisplayText(console, true);
	}

	/// <summary>
	/// Handles a line typed into the console. It returns to Summary and clears the prompter, which
	/// lets ShowModifiersConsole pass its state check. A number reopens the console with that id
	/// toggled, other text reopens it unchanged, and blank input leaves it closed.
	/// </summary>
	void onExecuteConsole(string command)
	{
		state = EndlessControl.EndlessControlState.Summary;
		HideModifiersConsole();
		Prompter.CURRENT.thisExecuteCallback = null;
		if (command == string.Empty || command == " ")
		{
			return;
		}
		int integer = -1; 
		bool convertSuccessful = int.TryParse(command, out integer);
		if (convertSuccessful)
		{
			ShowModifiersConsole(integer);
		}
		else
		{
			ShowModifiersConsole(-1,false);
		}
	}

	void HideModifiersConsole()
	{
		Prompter.CURRENT.ClearInstant();
	}
	
	/// <summary>
	/// Points every camera death-animation receiver in the scene at the player's endless death
	/// handler, replacing whatever handler was assigned before.
	/// </summary>
	public void PrepareEndlessMode()
	{
		CameraDeathAnimationEventReciever[] listeners = FindObjectsOfType<CameraDeathAnimationEventReciever>();
		
		foreach (CameraDeathAnimationEventReciever listener in listeners)
		{
			listener.OnDeathEffectComplete = PlayerActions.CURRENT.OnCameraDeathCompleteEndless;
		}
	}

	/// <summary>
	/// Keeps the TimedLimited time-up to a single firing per run.
	/// </summary>
	private bool endingDisplayed;
	/// <summary>
	/// Kill count at the last unlock check; starts at 0.
	/// </summary>
	private int levelKillCount;
	/// <summary>
	/// Controller count seen on the previous frame, used to infer race kills.
	/// </summary>
	private int enemyCountLastFrame;

	/// <summary>
	/// Ends the run. It resets the death effects and crosshair, clears text and saves personal
	/// bests. It then destroys enemies and spawners, stops replay capture, and either plays the
	/// replay or shows the summary camera before adding the summary view.
	/// </summary>
	public void ShowEndlessSummary()
	{
		CameraManager.Instance.FadeIn(0.2f);
		CameraEffectsManager.Instance["PlayerDeath0"].Reset();
		CameraEffectsManager.Instance["PlayerDeath1"].Reset();
		CameraEffectsManager.Instance["PlayerDeath2"].Reset();
		Crosshair2D.Instance.CrosshairCamera.enabled = false;
		Crosshair2D.Instance.DisableHard();
		TextManager.THIS.Clear();
		TextManager.ClearStatic();

		string newModifierUnlocked = string.Empty;
		
		// bestScore and oldBestTime start as this run's values and are replaced by the stored best
		// when this run did not beat it. For example, with a stored 30 and a run of 25, bestScore
		// becomes 30; a run of 40 is stored and bestScore stays 40.
		int bestScore = LevelSetup.CurrentGameKills;
		float bestTime = endlessTime;
		float oldBestTime = bestTime;

		AudioManager.Instance.AudioFadeOutSubmasterChannel();

		if (LevelSetup.CurrentLevelInfo.endlessInfo != null)
		{
            bool hotswitchUsed = (TeleportPower.Instance != null) ? TeleportPower.Instance.HotswitchUsed : false;
            if (LevelSetup.CurrentGameKills > LevelSetup.CurrentLevelInfo.endlessInfo.EndlessKillInfo.normalBest)
			{
				LevelSetup.CurrentLevelInfo.endlessInfo.EndlessKillInfo.normalBest = LevelSetup.CurrentGameKills;
			}
			else
			{
				bestScore = LevelSetup.CurrentLevelInfo.endlessInfo.EndlessKillInfo.normalBest;
			}
			if (CurrentMode == EndlessControl.EndlessMode.RaceToKillCount)
			{
				// A race time counts as a best only when the target number of kills was
				// reached.
				if (bestTime < LevelSetup.CurrentLevelInfo.endlessInfo.EndlessKillInfo.raceToKillBestTime && raceToKillCount - currentKillCount <= 0)
				{
					LevelSetup.CurrentLevelInfo.endlessInfo.EndlessKillInfo.raceToKillBestTime = bestTime;
				}
				else
				{
					// Lower race times are better. When this run did not set a new best, the
					// stored time goes to the summary as the previous best.
					oldBestTime = LevelSetup.CurrentLevelInfo.endlessInfo.EndlessKillInfo.raceToKillBestTime;
				}
			}
			LevelSetup.CurrentLevelInfo.SaveLevelKillInfo();
			SaveManager.Instance.Save();
		}
		GameplayModifiers.CURRENT.ShowActiveMods(false);
		if (ShowNextUnlockOnSummary || this.ShowNextEndlessOnSummary || this.ShowNextEndlessModeOnSummary)
		{
			if (ShowNextUnlockOnSummary)
			{
				SaveManager.Instance.SetValue("newModifierUnlocked", true);
			}
		}
		else
		{
			GameplayModifiers.CURRENT.ShowActiveMods(false);
		}
		ShowNextUnlockOnSummary = false;
		state = EndlessControl.EndlessControlState.Summary;
		// Destroys each enemy body and controller, then each spawner; the lists are cleared after
		// the loops so the manager no longer holds the destroyed entries.
		for (int j = 0; j < BriraroAiManager.CURRENT.controllers.Count; j++)
		{
			BriraroAiController briraroAiController = BriraroAiManager.CURRENT.controllers[j];
			Destroy(briraroAiController.Body.gameObject);
			Destroy(briraroAiController.gameObject);
		}
		for (int k = 0; k < BriraroAiManager.CURRENT.spawners.Count; k++)
		{
			BriraroAiSpawner briraroAiSpawner = BriraroAiManager.CURRENT.spawners[k];
			Destroy(briraroAiSpawner.gameObject);
		}
		BriraroAiManager.CURRENT.spawners.Clear();
		BriraroAiManager.CURRENT.controllers.Clear();
		TextManager.THIS.LoopSubtitles = true;
		TextManager.THIS.LoopUptitles = true;
		
		LevelFlowControl f = FindObjectOfType<LevelFlowControl>();
		
		// Capture stops with the run's kill count; a LevelFlowControl must exist in the scene when
		// there were kills, since f is used for playback.
		LevelFlowControl.StopCapturingReplay(false, LevelSetup.CurrentGameKills);
		
		if(LevelSetup.CurrentGameKills == 0)
		{
			// dont show replay playback, it's pointless.
			CameraManager.Instance.SetCamera(SummaryCamera, false);
			CameraEffectsManager.Instance["GameMenuIn"].Play();
			
		}
		else
		{
			f.PlaybackMostRecentReplayForCurrentLevel();
			
		}
		
		// The values are copied into the view when it is first created, so a later call does not
		// update it.
		if (summaryApp == null)
		{
			summaryApp = new APPendlesssummary();
			
			summaryApp.isTimedRealTime = isTimedRealTime;
			summaryApp.mode = CurrentMode;
			summaryApp.showNewArenaUnlocked = this.ShowNextEndlessOnSummary;
			summaryApp.showNewModeUnlocked = this.ShowNextEndlessModeOnSummary;
			summaryApp.time = bestTime;
			summaryApp.score = LevelSetup.CurrentGameKills;
			summaryApp.failed = !raceCompleted;
			summaryApp.showReplayEditInfo = LevelSetup.CurrentGameKills != 0;
			summaryApp.oldPersonalBestScore = bestScore;
			summaryApp.oldPersonalBestTime = oldBestTime;

			summaryApp.Show();
			SHGUI.current.AddViewOnTop(summaryApp);
		}
		
	}
	
	private void CreateTerminalSummary()
	{
	}

	void LoadGameData()
	{
		// MODS is static, so only the first instance parses the resource.
		if(MODS != null)
		{
			return;
		}
		MODS = new List<XElement>();
		TextAsset textAsset = Resources.Load<TextAsset>("GameData");
		XmlDocument XMLDoc = new XmlDocument();
		XMLDoc.LoadXml(textAsset.text);

		XDocument gdXDoc = XDocument.Parse(textAsset.text);

		// Collects every Mod element under any Mods element, in document order.
		var modss = gdXDoc.Descendants("Mods");

		var modsXel = modss.Descendants("Mod");

		foreach(var modXel in modsXel)
		{
			MODS.Add(modXel);
		}
	}

	/// <summary>
	/// Summary: the run is over and input is awaited; Game: the run is in progress; Modifiers: the
	/// modifier console is open.
	/// </summary>
	public enum EndlessControlState
	{
		Summary,
		Game,
		Modifiers
	}
	
	/// <summary>
	/// Standard has no limit, TimedLimited kills the player when the time runs out, and
	/// RaceToKillCount times how long the kill target takes.
	/// </summary>
	public enum EndlessMode
	{
		Standard,
		TimedLimited,
		RaceToKillCount
	}
}
