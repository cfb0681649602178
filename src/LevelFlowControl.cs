global using LevelFlowControl = Assets.Scripts.Levels.LevelFlowControl;
using System.Collections;
using Assets.Scripts.Utilities;
using InControl;
using NodeCanvas;
using NodeCanvas.Framework;
using SHReplays;
using UnityEngine;
using UnityEngine.Audio;
using Utilities.Replays;
using Assets.Scripts.Utilities.Replays;

namespace Assets.Scripts.Levels
{
    /// <summary>
    /// The level's flow: sits on the object that carries the level's script (a LevelTimeline) and
    /// does what the script's steps ask for: fade in, text, player control, audio, SHGUI apps, the
    /// ending and the load of the next level, and the replay capture hooks.
    /// Methods that return a Status are polled every frame by a step until they report Success.
    /// Triggers set bools on the Blackboard beside it.
    /// </summary>
    public class LevelFlowControl : MonoBehaviour
    {
        public static LevelFlowControl Instance;

        /// <summary>
        /// Read by scripts and graphs that wait for a global disconnect.
        /// </summary>
        public static bool GlobalIsDisconnect = false;

        /// <summary>
        /// Set by a LevelEnderTrigger when the player reaches the end of the level.
        /// </summary>
        public bool ENDINGTRIGGER = false;
        /// <summary>
        /// When set, the kill-them-all ending plays the level's replay under the title words.
        /// </summary>
        public bool EndWithReplay = true;
        public bool ThrowWeaponOnLevelEnding = true;
        /// <summary>
        /// Set when the level fades in; TimeControl holds the time scale until then and clears it.
        /// </summary>
        public bool levelLoadedFadeInNow = false;

        public int EndingRepeats = 3;
        public float TutorialLongDelay = 3f;
        public float KnowledgeSeconds = 2f;

        private SHGUIview runningApp;
        private bool appCoversLevel;
        private bool endingStarted;
        private bool endingWordsShown;
        private bool menuAllowedAtEnding;
        private bool segwayStarted;
        private bool nextLevelRequested;
        private bool timeRecorded;
        private float stayTimer = -1f;
        private int lastShownSecond;
        private string endingOverridePhrases;
        private float endingOverrideTime;

        void Awake()
        {
            Instance = this;
            if (GetComponent<Blackboard>() == null)
            {
                gameObject.AddComponent<Blackboard>();
            }
        }

        /*
         * Level start.
         */

        public Status IsLevelLoaded()
        {
            return LevelSetup.Instance != null && LevelSetup.Instance.ScriptsLoaded ? Status.Success : Status.Running;
        }

        /// <summary>
        /// Fades in from a full scramble that clears itself, and lets the level's text show.
        /// </summary>
        public void StandarizedFadeIn(float initialScrambleFill = 1f)
        {
            FadeInWithoutHotswitch();
            ScrambleOut(initialScrambleFill);
        }

        public void FadeInWithoutHotswitch()
        {
            ExternalCameraFadeIn(0.2f);
        }

        /// <summary>
        /// The view fades in, the player walks again (PlayerController.Awake takes it away) and its looking gets
        /// the sensitivities that CameraLook.Start put aside.
        /// </summary>
        public void ExternalCameraFadeIn(float time)
        {
            levelLoadedFadeInNow = true;
            BlockPlayerWalking(false);
            foreach (CameraLook look in FindObjectsOfType<CameraLook>())
            {
                look.sensitivityX = look.originalSensitivityX;
                look.sensitivityY = look.originalSensitivityY;
                look.gamepadSensitivityX = look.originalGamepadSensitivityX;
                look.gamepadSensitivityY = look.originalGamepadSensitivityY;
            }
            TextManager.THIS.Active = true;
            TextManager.THIS.AllowTextDisplay = true;
            CameraManager.Instance.FadeIn(time);
        }

        private void ScrambleOut(float fill)
        {
            if (fill <= 0f)
            {
                return;
            }
            AppHotswitch scramble = SHGUI.current.LaunchAppByName("AppHotswitch") as AppHotswitch;
            scramble.IsFilling = false;
            scramble.dontDrawViewsBelow = false;
            scramble.Scramble.Fill = fill;
        }

        /// <summary>
        /// Shows the segway's words at the start of a level and waits until they are gone.
        /// </summary>
        public Status IntroTextSegway(string segwayContent)
        {
            return TextSegway(segwayContent);
        }

        public Status TextSegway(string segwayContent)
        {
            if (!segwayStarted)
            {
                segwayStarted = true;
                TextManager.DisplayQuick(segwayContent, 0.4f);
                return Status.Running;
            }
            if (!TextManager.THIS.IsClean())
            {
                return Status.Running;
            }
            segwayStarted = false;
            return Status.Success;
        }

        /// <summary>
        /// Shows the segway's words and waits for a click once they are shown.
        /// </summary>
        public Status ClickThroughTextSegway(string segwayContent)
        {
            if (!segwayStarted)
            {
                segwayStarted = true;
                TextManager.DisplayQuick(segwayContent, 0.4f);
                return Status.Running;
            }
            if (!TextManager.THIS.IsClean() || ClickToContinue() != Status.Success)
            {
                return Status.Running;
            }
            segwayStarted = false;
            return Status.Success;
        }

        public Status ClickToContinue()
        {
            return InputManager.ActiveDevice.Action1.WasPressed || Input.GetMouseButtonDown(0) ? Status.Success : Status.Running;
        }

        /*
         * Text.
         */

        /// <summary>
        /// Nothing is shown while the player lies dead.
        /// </summary>
        public void DisplayOverlayText(string text, float delay = 0.4f, bool silent = false)
        {
            if (!IsPlayerReallyDead())
            {
                TextManager.DisplayQuick(text, silent, delay);
            }
        }

        public void DisplayOverlayTextIgnorePlayersDeath(string text, float delay = 0.4f)
        {
            TextManager.DisplayQuick(text, false, delay);
        }

        public void RequestTutorialMessage(string message, string requiredPlayerKnowledge, float timeout = 0f, float delay = 0f)
        {
            TutorialManager.CURRENT.RequestTutorialMessage(message.T(), requiredPlayerKnowledge, timeout, delay);
        }

        public void RequestTutorialMessageLongDelay(string message, string requiredPlayerKnowledge, float timeout = 0f)
        {
            RequestTutorialMessage(message, requiredPlayerKnowledge, timeout, TutorialLongDelay);
        }

        /// <summary>
        /// The knowledge counts only once the player has shown it for KnowledgeSeconds of real time,
        /// so its tutorial message stays up that long.
        /// </summary>
        public void WaitForPlayerKnowledgeSomeSeconds(string knowledge)
        {
            StartCoroutine(KnowledgeAfterSomeSeconds(knowledge));
        }

        private IEnumerator KnowledgeAfterSomeSeconds(string knowledge)
        {
            float shown = 0f;
            while (shown < KnowledgeSeconds)
            {
                if (TutorialManager.CURRENT.GetPlayerKnowledge(knowledge))
                {
                    shown += Time.unscaledDeltaTime;
                    TutorialManager.CURRENT.SetPlayerKnowledge(knowledge, false);
                }
                yield return null;
            }
            TutorialManager.CURRENT.SetPlayerKnowledge(knowledge, true);
        }

        public void HighlightWordSound()
        {
            AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Glitch_0"], null, 1f, AudioManager.Instance.mixerInterfaceSFX);
        }

        /*
         * The player.
         */

        public void BlockPlayerActions(bool block)
        {
            PlayerActions.CURRENT.BlockPlayerActions = block;
        }

        public void BlockPlayerWalking(bool block)
        {
            PlayerController.Instance.PlayerControlled = !block;
        }

        public void BlockPlayerLooking(bool block)
        {
            CameraLook.locked = block;
        }

        public void BlockPlayerAttack()
        {
            PlayerActions.CURRENT.CanPlayerAttack = false;
        }

        public void PlayerAttack()
        {
            PlayerActions.CURRENT.ForceAttack();
        }

        public bool IsPlayerReallyDead()
        {
            return PlayerActions.CURRENT.IsReallyDead();
        }

        public void SetWinOnDeath()
        {
            PlayerActions.CURRENT.WinOnDeath = true;
        }

        public void LockPlayerLookAt(Transform target, bool tweened = false, float time = 1f)
        {
            if (tweened)
            {
                PlayerActions.CURRENT.LockLookAtTweened(target, time);
            }
            else
            {
                PlayerActions.CURRENT.LockLookAt(target);
            }
        }

        public void LockPlayerLookAt(Vector3 position, bool tweened = false, float time = 1f)
        {
            PlayerActions.CURRENT.LockLookAtPosition(position);
        }

        public void ReleasePlayerLookAt()
        {
            PlayerActions.CURRENT.ReleaseLookAt();
        }

        /// <summary>
        /// Turns the player to face the target once, without locking the look.
        /// </summary>
        public void MakePlayerLookAt(Transform target)
        {
            PlayerActions.Teleport(PlayerActions.CURRENT.transform.position, target.position);
        }

        public void TeleportPlayer(Transform target)
        {
            PlayerActions.InstantTeleport(target);
        }

        public void LockPlayerMovementTowardPoint(Transform point)
        {
            PlayerController.Instance.LockMovementTowardPoint = point.position;
        }

        public void ReleasePlayerMovementTowardsPoint()
        {
            PlayerController.Instance.LockMovementTowardPoint = Vector3.zero;
        }

        public void SetMaximumVerticalAngleOfPlayersHead(float angle)
        {
            CameraLook.CameraLookY.maximumY = angle;
            CameraLook.CameraLookY.minimumY = -angle;
        }

        public void TurnCrosshairOff()
        {
            Crosshair2D.Instance.SetEnabled(false);
        }

        public void GiveWeaponToPlayer(GameObject weaponPrefab)
        {
            HandManager.THIS.Pickup(null, weaponPrefab, null);
        }

        public void GiveThrowableItemToPlayer(GunPickup item)
        {
            HandManager.THIS.Pickup(item, item.gunPrefab, item.transform);
        }

        public void GiveSimpleMeleeWeaponToPlayer(GunPickup item)
        {
            HandManager.THIS.Pickup(item, item.gunPrefab, item.transform);
        }

        /// <summary>
        /// One more bullet in every gun, held or lying around.
        /// </summary>
        public void IncreaseAmmoCountInAllPistols()
        {
            foreach (Gun gun in FindObjectsOfType<Gun>())
            {
                gun.ammoCount++;
            }
            foreach (GunPickup pickup in FindObjectsOfType<GunPickup>())
            {
                if (pickup.ammoCount >= 0)
                {
                    pickup.ammoCount++;
                }
            }
        }

        public void DestroyAllPickups()
        {
            foreach (GunPickup pickup in FindObjectsOfType<GunPickup>())
            {
                Destroy(pickup.gameObject);
            }
        }

        /*
         * Objects and enemies.
         */

        public void Activate(GameObject target)
        {
            target.SetActive(true);
        }

        public void ActivateMoveScript(GameObject target)
        {
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                script.enabled = true;
            }
        }

        /// <summary>
        /// Enemies wait in an inactive holder; activating it starts their spawners.
        /// </summary>
        public void SpawnEnemy(GameObject enemy)
        {
            enemy.SetActive(true);
        }

        public int GetCurrentEnemyCount()
        {
            return BriraroAiManager.CURRENT.GetCurrentEnemyCount();
        }

        public int GetCurrentEnemyCountWithSpawners()
        {
            return BriraroAiManager.CURRENT.GetEnemyCountWithSpawners();
        }

        public Status EnemiesDisappearEffect()
        {
            BriraroAiManager.CURRENT.CleanupAllEnemies();
            return Status.Success;
        }

        public int GetPlaycountOnCurrentLevel()
        {
            return LevelSetup.CurrentLevelPlayCount;
        }

        /*
         * Time.
         */

        public void Timeshift(float duration, float amount, bool replace)
        {
            if (replace)
            {
                TimeControl.TerminateAllTimeShifters();
            }
            TimeControl.GetNewSimplifiedTimeShifter(duration, amount);
        }

        public void SetMaxTimescale(float value)
        {
            TimeControl.Instance.maxTimescale = value;
        }

        public void SetMinTimescale(float value)
        {
            TimeControl.Instance.minTimescale = value;
        }

        public void SetHotswitchReady(bool isReady, float maxTimescale = 1f)
        {
            if (TeleportPower.Instance != null)
            {
                TeleportPower.Instance.enabled = isReady;
            }
            SetMaxTimescale(maxTimescale);
        }

        public void SetGlobalIsDisconnect(bool value)
        {
            GlobalIsDisconnect = value;
        }

        /*
         * Audio.
         */

        public void AudioFadeOutSubmasterChannel(float time = 0.5f)
        {
            AudioManager.Instance.fadeOutTime = time;
            AudioManager.Instance.AudioFadeOutSubmasterChannel();
        }

        public void AudioFadeInSubmasterChannel(float time = 0.5f)
        {
            AudioManager.Instance.fadeInTime = time;
            AudioManager.Instance.AudioFadeInSubmasterChannel();
        }

        public AudioSource PlayAudioClip(AudioClip clip, Vector3? position, AudioMixerGroup channel)
        {
            return AudioManager.Instance.PlayClip(clip, position, 1f, channel);
        }

        public AudioSource PlayAudioInHead(AudioClip clip, float volume = 1f)
        {
            return AudioManager.Instance.PlayClip(clip, null, volume, AudioManager.Instance.mixerInterfaceSFX);
        }

        /// <summary>
        /// Starts the AudioSource on the named scene object, fading it in to the volume.
        /// </summary>
        public void PlayAudioOnScene(string objectName, float fadeInTime, float volume)
        {
            GameObject holder = GameObject.Find(objectName);
            holder.GetComponent<AudioSource>().Play();
            AudioFadeIn fade = holder.AddComponent<AudioFadeIn>();
            fade.fadeinTime = fadeInTime;
            fade.desiredVolume = volume;
        }

        public void FadeOutAudioAndDestroy(string objectName, float time)
        {
            GameObject holder = GameObject.Find(objectName);
            if (holder != null)
            {
                AudioManager.Instance.FadeoutAndDestroy(holder, time);
            }
        }

        public void FadeOutAudioAndLeave(string objectName, float time)
        {
            GameObject holder = GameObject.Find(objectName);
            if (holder != null)
            {
                holder.AddComponent<AudioFadeOut>().fadeoutTime = time;
            }
        }

        /// <summary>
        /// Modes 1, 2 and 4 are the numbered disconnecting sounds, 5 the hacker's; any other the
        /// short one.
        /// </summary>
        public AudioSource PlayDisconnectingSound(int mode)
        {
            string clip = "DISCONNECTING_SHORT";
            if (mode == 1 || mode == 2 || mode == 4)
            {
                clip = "DISCONNECTING_" + mode;
            }
            else if (mode == 5)
            {
                clip = "DISCONNECTING_HACKER";
            }
            return PlayAudioInHead(AudioManager.AudioClips[clip]);
        }

        /*
         * SHGUI apps over the level.
         */

        /// <summary>
        /// The TeleportPower's scramble overlay.
        /// </summary>
        public AppHotswitch OverlayApp
        {
            get { return TeleportPower.Instance != null ? TeleportPower.Instance.OverlayApp : null; }
        }

        public void PrepareForRunningSHApp(bool blockLooking, bool blockActions)
        {
            BlockPlayerLooking(blockLooking);
            BlockPlayerActions(blockActions);
        }

        public void ExitFromSHApp()
        {
            BlockPlayerLooking(false);
            BlockPlayerActions(false);
        }

        public Status LaunchSHGUIApp(string appName, bool overlay)
        {
            if (runningApp == null)
            {
                StartApp(overlay, true);
                runningApp = SHGUI.current.LaunchAppByName(appName);
                if (runningApp == null)
                {
                    EndApp();
                    return Status.Failure;
                }
            }
            return WaitForRunningApp();
        }

        /// <summary>
        /// An app that is already on screen, or already finished, is not launched again: the step
        /// waits for it.
        /// </summary>
        public Status LaunchSHGUIApp(SHGUIview app, bool overlay, bool blockPlayerActions = true)
        {
            if (runningApp == null)
            {
                StartApp(overlay, blockPlayerActions);
                runningApp = app;
                if (!app.remove && !SHGUI.current.views.Contains(app))
                {
                    SHGUI.current.AddViewOnTop(app);
                }
            }
            return WaitForRunningApp();
        }

        /// <summary>
        /// An app that is no overlay covers the level with the terminal's background until it ends.
        /// </summary>
        private void StartApp(bool overlay, bool blockPlayerActions)
        {
            PrepareForRunningSHApp(true, blockPlayerActions);
            appCoversLevel = !overlay;
            if (appCoversLevel)
            {
                SHGUI.current.TurnBackgroundOn(false);
            }
        }

        /// <summary>
        /// Runs the intro view over the level, which fades in after it (the levels that open with
        /// one have no fade-in step of their own); withScrambleOut clears a scramble after it, and
        /// instantKill lets the view go without fading out.
        /// </summary>
        public Status PlainTextIntro(SHGUIview intro, bool withScrambleOut, bool instantKill)
        {
            if (instantKill)
            {
                intro.overrideFadeOutSpeed = float.MaxValue;
            }
            Status status = LaunchSHGUIApp(intro, true, true);
            if (status == Status.Success)
            {
                StandarizedFadeIn(withScrambleOut ? 1f : 0f);
            }
            return status;
        }

        public Status LaunchTowerServerHotswitch(string firstPopup, string secondPopup, string tunnelFileName, bool isFinal, float tunnelsLength, float copyProgress, bool isFirst)
        {
            if (runningApp == null)
            {
                AppTunnelsServer server = new AppTunnelsServer
                {
                    FirstPopupContent = firstPopup,
                    SecondPopupContent = secondPopup,
                    TunnelFileName = tunnelFileName,
                    TunnelsLength = tunnelsLength,
                    MaxBrainCopyProgress = copyProgress,
                    IsEntrySuccessful = isFinal,
                    IsFirst = isFirst
                };
                server.InitTimeline(true);
                return LaunchSHGUIApp(server, true, true);
            }
            return WaitForRunningApp();
        }

        private Status WaitForRunningApp()
        {
            if (!runningApp.remove && !runningApp.fadingOut)
            {
                return Status.Running;
            }
            EndApp();
            return Status.Success;
        }

        private void EndApp()
        {
            runningApp = null;
            ExitFromSHApp();
            if (appCoversLevel)
            {
                SHGUI.current.TurnBackgroundOff(false);
                appCoversLevel = false;
            }
        }

        /*
         * The ending and the next level.
         */

        public Status KillemAllWaiter()
        {
            return GetCurrentEnemyCountWithSpawners() == 0 && !IsPlayerReallyDead() ? Status.Success : Status.Running;
        }

        /// <summary>
        /// Waits for the last enemy, shows the title words and loads the next level.
        /// </summary>
        public Status KillemAllEnding()
        {
            if (nextLevelRequested)
            {
                return Status.Success;
            }
            if (!endingWordsShown && KillemAllWaiter() != Status.Success)
            {
                return Status.Running;
            }
            endingWordsShown = true;
            if (SuperHotSuperHotEnding() != Status.Success)
            {
                return Status.Running;
            }
            endingWordsShown = false;
            return LoadNextLevel();
        }

        /// <summary>
        /// The title words (or the phrases set to replace them), with the level's replay under
        /// them when EndWithReplay is set; done when the words are gone.
        /// </summary>
        public Status SuperHotSuperHotEnding()
        {
            if (!endingStarted)
            {
                StartEnding(EndingRepeats);
                return Status.Running;
            }
            if (!EndingWordsGone())
            {
                return Status.Running;
            }
            endingStarted = false;
            return Status.Success;
        }

        /// <summary>
        /// The title words count times over, then a click to go on.
        /// </summary>
        public Status SuperHotSuperHotEndingClickThrough(int count)
        {
            if (!endingStarted)
            {
                StartEnding(count);
                return Status.Running;
            }
            if (!EndingWordsGone() || ClickToContinue() != Status.Success)
            {
                return Status.Running;
            }
            endingStarted = false;
            return Status.Success;
        }

        /// <summary>
        /// The words ran out, not taken away by a restart (which stops text display) or by an exit
        /// to the menu (which turns off the menu that was allowed when the words began), and the
        /// replay player lets the next level come (not while its editor is open or a clip is
        /// captured).
        /// </summary>
        private bool EndingWordsGone()
        {
            return TextManager.THIS.IsClean() && TextManager.THIS.AllowTextDisplay && (!menuAllowedAtEnding || Pause.Instance.MenuAllowed)
                && (BralarixPlayer.Current == null || BralarixPlayer.Current.AllowNextLevel());
        }

        public void SetSuperHotOverridePhrases(string phrases, float time)
        {
            endingOverridePhrases = phrases;
            endingOverrideTime = time;
        }

        /// <summary>
        /// Plays the ending words again, as when returning from the replay editor to the ending.
        /// </summary>
        public void StartGallaRixGallaRixAnimation()
        {
            ShowEndingWords(EndingRepeats);
        }

        /// <summary>
        /// The level is won: the player's state says so (PlayerActions restarts at one press, the
        /// speedrun timers stop) and the level's time is recorded.
        /// </summary>
        private void StartEnding(int count)
        {
            endingStarted = true;
            PlayerActions.CURRENT.state = PlayerState.LevelWin;
            menuAllowedAtEnding = Pause.Instance != null && Pause.Instance.MenuAllowed;
            RecordLevelTime();
            if (ThrowWeaponOnLevelEnding && HandManager.THIS.weapon != null)
            {
                HandManager.THIS.Throw();
            }
            TextManager.THIS.Clear();
            StopCapturingReplay();
            SHReplaysManager.Instance.StopRecording(true);
            if (EndWithReplay)
            {
                PlaybackMostRecentReplayForCurrentLevel();
            }
            ShowEndingWords(count);
        }

        private void ShowEndingWords(int count)
        {
            if (string.IsNullOrEmpty(endingOverridePhrases))
            {
                TextManager.DisplaySUPERHOTBatch(count);
                return;
            }
            string[] words = endingOverridePhrases.Split('|');
            TextManager.DisplayQuick(words, false, endingOverrideTime / words.Length);
        }

        public Status LoadNextLevel()
        {
            return LoadNextLevelWith("INTERscramble");
        }

        public Status LoadNextLevelInstant()
        {
            return LoadNextLevelWith("INTERnone");
        }

        public Status LoadNextLevelWithTunnelsWithoutScramble()
        {
            return LoadNextLevelWith("INTERtunnelsIn");
        }

        /// <summary>
        /// The scramble fills the screen first, then the tunnels lead to the next level.
        /// </summary>
        public Status LoadNextLevelWithTunnels()
        {
            if (nextLevelRequested)
            {
                return Status.Success;
            }
            nextLevelRequested = true;
            AppHotswitch scramble = SHGUI.current.LaunchAppByName("AppHotswitch") as AppHotswitch;
            scramble.IsFilling = true;
            scramble.dontDrawViewsBelow = false;
            scramble.PlayScrambleOutSound();
            DelayedInvokeMarshal.Instance.Enqueue(() => RequestNextLevel("INTERtunnelsIn"), 0.5f);
            return Status.Success;
        }

        /// <summary>
        /// The first call of a level leaves it for the next one; the steps that poll it again get
        /// Success and nothing more.
        /// </summary>
        private Status LoadNextLevelWith(string interApp)
        {
            if (!nextLevelRequested)
            {
                nextLevelRequested = true;
                RequestNextLevel(interApp);
            }
            return Status.Success;
        }

        /// <summary>
        /// Records the level as finished and launches the next one through the given intermission.
        /// </summary>
        private void RequestNextLevel(string interApp)
        {
            RecordLevelTime();
            LevelSetup.UnlockNextLevel();
            TextManager.THIS.Clear();
            SHGUI.current.AddViewOnTop(new APPnextlevel(interApp));
        }

        /// <summary>
        /// The game time from the level's start to its win, under the running challenge's ID when
        /// there is one; kept in the save (with the real time) when it beats the saved time.
        /// </summary>
        private void RecordLevelTime()
        {
            if (timeRecorded)
            {
                return;
            }
            timeRecorded = true;
            LevelInfo level = LevelSetup.CurrentLevelInfo;
            LevelInfo.TimeInfo times = level.LoadLevelTime();
            float time = Time.time - LevelSetup.GameTimeStartTime;
            float best;
            if (GameplayModifiers.CurrentChallenge != null)
            {
                int id = GameplayModifiers.CurrentChallenge.ID;
                if (!times.challengesTime.TryGetValue(id, out best) || time < best)
                {
                    times.challengesTime[id] = time;
                }
            }
            else if (times.gameTime <= 0f || time < times.gameTime)
            {
                times.gameTime = time;
                times.realTime = Time.realtimeSinceStartup - LevelSetup.RealTimeStartTime;
            }
            level.LevelTime = times;
            level.SaveLevelTime();
        }

        /*
         * Replays.
         */

        public static void StartCapturingReplay()
        {
            if (ReplayRecorder.Instance != null)
            {
                ReplayRecorder.Instance.StartRecording();
            }
        }

        /// <summary>
        /// Stops the capture; a final stop uploads the captured clip with the level's kills.
        /// </summary>
        public static void StopCapturingReplay(bool final = false, int kills = 0)
        {
            if (ReplayRecorder.Instance != null)
            {
                ReplayRecorder.Instance.StopRecording();
            }
            if (final)
            {
                KillstagramController.Instance.UploadReplay(kills);
            }
        }

        public void PlaybackMostRecentReplayForCurrentLevel()
        {
            if (BralarixPlayer.Current != null)
            {
                BralarixPlayer.Current.StartPlayback();
            }
        }

        public void EndPlayingReplay()
        {
            if (BralarixPlayer.Current != null && BralarixPlayer.Current.playback)
            {
                BralarixPlayer.Current.StopPlayback();
            }
        }

        /*
         * Cameras.
         */

        public void ReplaceStandardCamera(Camera camera)
        {
            CameraManager.Instance.ReplaceStandardCamera(camera);
        }

        public void ReturnToStandardCamera()
        {
            CameraManager.Instance.ReturnToStandardCamera();
        }

        /*
         * Waiting for the player.
         */

        /// <summary>
        /// Done once the player has stood still for timeout seconds of real time; any move starts
        /// the count again. withText shows the seconds left.
        /// </summary>
        public Status StayAWhileAndListen(float timeout, bool withText = true)
        {
            if (stayTimer < 0f || PlayerController.Instance.LastFrameMovement.magnitude > 0f)
            {
                stayTimer = timeout;
                lastShownSecond = -1;
            }
            stayTimer -= Time.unscaledDeltaTime;
            if (stayTimer <= 0f)
            {
                stayTimer = -1f;
                return Status.Success;
            }
            int second = Mathf.CeilToInt(stayTimer);
            if (withText && second != lastShownSecond)
            {
                lastShownSecond = second;
                TextManager.DisplayQuick(second.ToString(), 0.4f);
            }
            return Status.Running;
        }
    }
}
