/*
 * Runs the corridor level in waves after a chat intro, each wave spawning only once the last is
 * cleared. PistolEnemiesToSpawn and Enemy5 arrive 0.3 s apart as one wave. After the final wave,
 * the kill-all ending plays and the next level loads through tunnels without scramble.
 */
using UnityEngine;
using NodeCanvas.Framework;


	public class Beltatix_oldboy_corridor_PFlowControl : LevelTimeline{
	public GameObject PistolEnemiesToSpawn;

	public GameObject Enemy5;

	public GameObject LastEnemiesToSpawn;

	public GameObject BlockRestart;
	public Material Concrete;

	void Start () {

		Init();
		
		WaitForLevelLoad();
	
		
		
		ChatIntro("Beltatix_oldboy_corridor.01.YOU_SHOULDN_T_BE_HERE".T(), false, 32);
		
			
		EnemyCountBelow(1);

		Wait(1.7f);
		
		SpawnEnemy(PistolEnemiesToSpawn);
		
		Wait(0.3f);
		
		
		SpawnEnemy(Enemy5);
		
		EnemyCountBelow(1);
		SpawnEnemy(LastEnemiesToSpawn);
		
		DisplayText(	"Beltatix_oldboy_corridor.02.WATCH_YOUR_BACK".T(), 0.3f, false);
		
		WaitRealtime(0.3f);
		
		EnemyCountBelow(1);

		
		
		KillemAllEnding();
		
		ImplementedAction(() => flow.LoadNextLevelWithTunnelsWithoutScramble());
		
	}
	}
