/*
 * Scripts a Christmas ballroom level as an ordered run of LevelTimeline calls from Start. The
 * player is given the Katana and two waves must be cleared. Then an ending click-through, a replay
 * stop, a restart block, slowed time and an audio and static fade to black lead into the next
 * level.
 */
using UnityEngine;
using NodeCanvas.Framework;


	public class Beltatix_dog_ballroom_ChristmasFlowControl : LevelTimeline{

	public GameObject EnemiesToSpawn;

	public GameObject RestartBlock;

	public GameObject Katana;

	
	void Start () {
	
		Init();
		
		WaitForLevelLoad();
		
			
		GiveWeaponToPlayer(this.Katana);
		StandardFadeIn(1f);
		
		ImplementedAction( () => flow.IntroTextSegway("Beltatix_dog_ballroom_ChristmasFlowControl.01.DDDDDD_WHY_ARE_YOU_HERE".T()));
		
		
		WaitRealtime(1f);
		DisplayText(	"Beltatix_dog_ballroom_ChristmasFlowControl.02.GET_DOWN".T(), 0.4f, false);
		
		Wait(0.1f);
		
		// Holds here until the first wave is cleared, so EnemiesToSpawn only appears after that.
		EnemyCountBelow(1);
		DisplayText(	"Beltatix_dog_ballroom_ChristmasFlowControl.03.HIGHER_UP".T(), 0.7f, false);
		
		
		SpawnEnemy(EnemiesToSpawn);
		
		
		
		
		
		WaitRealtime(1f);
		
		EnemyCountBelow(1);
		
		
		
		ImplementedAction( () => flow.SuperHotSuperHotEndingClickThrough(3));
		
		ExecuteFunction( () => this.flow.EndPlayingReplay());
		Activate(RestartBlock);
		ExecuteFunction( () => this.flow.DestroyAllPickups());
		Timeshift(0.7f, 1f);
		WaitRealtime(1f);
		
		// The submaster channel faded out here is faded back in at the last step before the level
		// load, so these two calls are a pair.
		ExecuteFunction(() => this.flow.AudioFadeOutSubmasterChannel(0.5f));
		WaitRealtime(0.5f);
		Interpolator("DisconnectStaticFadeToBlack");
		
		ExecuteFunction( () => this.flow.PlayDisconnectingSound(1));
		
		
		WaitRealtime(0.8f);
		
		DisplayText(	"Beltatix_dog_ballroom_ChristmasFlowControl.04.DISCONNECTING".T(), 4f, false);
		WaitRealtime( 4.5f);
		
		
		
		ImplementedAction(() => this.flow.TextSegway("DDDDDS>"));
		
		ExecuteFunction(() => this.flow.AudioFadeInSubmasterChannel(0.5f));
	
		ImplementedAction(() => flow.LoadNextLevelWithTunnels());
	}
	}
