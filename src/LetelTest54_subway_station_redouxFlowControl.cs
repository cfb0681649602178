/*
 * Scripts the subway level and its disconnect ending: a slowed-time intro, a takedown tutorial,
 * then a wave of two enemies plus a spawner, then a kill-all ending that saves the subway flag.
 * Afterwards the replay ends, restart is blocked, doors lose power, pickups hide and glowing
 * materials turn to Concrete. A looping disconnect sound then rises and falls under static punches
 * and an unauthorized-access prompt before a temp view and the next level. The disconnectLoop
 * field carries that looping source between steps.
 */
using UnityEngine;
using System.Linq;
using NodeCanvas.Framework;
using Utilities.CameraEffects;

	public class LetelTest54_subway_station_redouxFlowControl : LevelTimeline{
	    public GameObject enemyToSpawn1;
	    public GameObject enemyToSpawn2;
		public GameObject blockRestart;
		public GameObject Spawner;

		public SpawnerDoorController door1;
		public SpawnerDoorController door2;

		public Material Concrete;

		private AudioSource disconnectLoop;
		private AudioFadeIn fadeofdisconnectLoop;
		
		public override void Start ()
		{
			// The base Start runs before Init, so anything it sets up is in place before this
			// level's steps are laid out.
			base.Start();
			Init();
			WaitForLevelLoad();

			Timeshift(0.45f, 1f);

			WaitRealtime(0.45f);

			BlackSegway("LetelTest54_subway_station_redouxFlowControl.01.DDD_COME_WITH_US".T());

			WaitRealtime(0.5f);

			DisplayText("LetelTest54_subway_station_redouxFlowControl.02.HOW_ABOUT_DD_NO".T(), 0.3f);

			RequestTutorialMessage("TUTORIAL_STUN_INPUT", "takedown");



			Wait(0.9f);

			EnemyCountBelow(1);

			ExecuteFunction(() =>
			{
				// The third play always shows the overlay. Later plays show it about one time in
				// four, since Random.value must exceed 0.75. Plays 1 and 2 never show it.
				int playcountOnCurrentLevel = flow.GetPlaycountOnCurrentLevel();
				if (playcountOnCurrentLevel == 3 || (playcountOnCurrentLevel > 3 && Random.value > 0.75f))
				{
					flow.DisplayOverlayText("LetelTest54_subway_station_redouxFlowControl.03.MAYBE_THIS_TIME".T());
				}
			});

			SpawnEnemy(enemyToSpawn1);

			SpawnEnemy(enemyToSpawn2);

			Activate(Spawner);

			Wait(0.1f);
			EnemyCountBelow(1);

			WaitRealtime(0.1f);
			KillemAllEnding(true);

            ExecuteFunction(() => SaveManager.Instance.SaveData["subway"] = true);
		
		
			
			
			ExecuteFunction(()=> {
				flow.EndPlayingReplay();
				flow.Activate(blockRestart);
				door1.setPower(false);
				door2.setPower(false);
			});
			// This first static punch comes after the replay is ended and the doors are unpowered.
			Interpolator("StaticPunch");
			
			ExecuteFunction(() =>
			{
				//Destroy pickups as we are about to show unauthorised access screen
				foreach (GunPickup gunPickup in UnityEngine.Object.FindObjectsOfType<GunPickup>())
					gunPickup.gameObject.SetActive(false);
			});
			
			
			
			ExecuteFunction((() =>
				{
					//Make emissions die down
					foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>())
					{
						// Unity adds a suffix to the names of instanced materials, so a prefix
						// match is used. When any slot matches, every slot on that renderer
						// becomes Concrete.
						if(renderer.materials.Any(m => m.name.StartsWith("numat white emission power 2 nofog")))
						{
							var materials = renderer.materials;
							for (var index = 0; index < materials.Length; index++)
							{
								materials[index] = Concrete;
							}
							// renderer.materials hands back a copy of the array, so the edited
							// array has to be assigned back.
							renderer.materials = materials;

						}
					}
				}));
			
		
		
		
			
			ExecuteFunction(()=> {
				flow.AudioFadeOutSubmasterChannel(0.5f);
				// Starts the loop at volume 0, and the AudioFadeIn set up below raises it to 0.5
				// over 5 seconds. Later steps reach this source through disconnectLoop, so this
				// step must run before them or they would find it null.
				disconnectLoop = AudioManager.Instance.PlayClip(AudioManager.AudioClips["DisconnectLooping"], null, 0.0f, AudioManager.Instance.mixerInterfaceSFX, 128, true, true, false);
				disconnectLoop.gameObject.AddComponent<AudioFadeIn>();
				fadeofdisconnectLoop = disconnectLoop.gameObject.GetComponent<AudioFadeIn>();;
				fadeofdisconnectLoop.desiredVolume = 0.5f;
				fadeofdisconnectLoop.fadeinTime = 5f;
			});
			
			
			WaitRealtime(7f);
			
			
				
			Interpolator("StaticPunch");
			
			ExecuteFunction(() => flow.PlayAudioClip(AudioManager.AudioClips["Sounds/Source/R_Glitch_0"], null, AudioManager.Instance.mixerInterfaceSFX));
		
			WaitRealtime(0.2f);
			
			// Each fade adds a new component to the loop's object: out over 1 s here, back in over
			// 0.5 s after the prompt, and finally out over 3 s with AudioFadeOutAndDestroy.
			ExecuteFunction(()=>disconnectLoop.gameObject.AddComponent<AudioFadeOut>().fadeoutTime = 1f);
			
			DisconnectPrompter("LetelTest54_subway_station_redouxFlowControl.01.UNAUTHORIZED_ACCESS".T());
			
			
			
			ExecuteFunction(() => flow.PlayAudioClip(AudioManager.AudioClips["Sounds/Source/R_Glitch_0"], null, AudioManager.Instance.mixerInterfaceSFX));
			
			
			Interpolator("StaticPunch");
			
			
			
			ExecuteFunction(()=>disconnectLoop.gameObject.AddComponent<AudioFadeIn>().fadeinTime = 0.5f);

			// Together with the next wait, this holds for 3.5 real seconds before the final fade.
			WaitRealtime(1.5f);
			
			
			WaitRealtime(2f);
			
			
			ExecuteFunction( ()=> {
				
				disconnectLoop.gameObject.AddComponent<AudioFadeOutAndDestroy>().fadeoutTime = 3f;
			
			flow.PlayDisconnectingSound(4);});
			
			Interpolator("DisconnectStaticFadeToBlack");
			
			
			// Leaves the fade to black 8.5 real seconds before that camera effect is stopped by
			// name.
			WaitRealtime(8.5f);
			
			ExecuteFunction(() => CameraEffectsManager.Instance["DisconnectStaticFadeToBlack"].Stop());
		
			
			
			
			Interpolator("StaticPunch");
			WaitRealtime(0.2f);
			
			
			
			ExecuteFunction(()=> {
			});
			Interpolator("StaticPunch");
			WaitRealtime(0.2f);
			
			
			
			var view = new SHGUItempview(0.1f);
			// The temp view runs with cursor drawing off before the next level loads.
			view.allowCursorDraw = false;
			RunSHApp((SHGUIview) view);

			
			
			ImplementedAction(() => flow.LoadNextLevelWithTunnelsWithoutScramble());
		}
	}
