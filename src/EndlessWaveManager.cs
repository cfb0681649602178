/*
 * Grows enemy waves in an endless run. It sits beside a BriraroAiSpawner and raises that spawner's
 * on-screen enemy cap whenever the current wave's kill target is met. Kills are inferred each
 * frame from a drop in the AI manager's controller count. In non-Standard modes waves start two
 * higher, and the kill and wave texts are not shown.
 */
using UnityEngine;
public class EndlessWaveManager : MonoBehaviour
{
	private void Start()
	{
		EndlessControl endlessControl = FindObjectOfType<EndlessControl>();
		if (endlessControl != null && endlessControl.CurrentMode != EndlessControl.EndlessMode.Standard)
		{
			this.StartingWaveOffset += 2;
			this.isNotStandardEndless = true;
		}
		this.spawner = base.gameObject.GetComponent<BriraroAiSpawner>();
		// The cap is wave + offset + 1; wave 1 with offset 0 gives 2.
		this.spawner.MaxEnemiesOnScene = this.CurrentWave + this.StartingWaveOffset + 1;
		this.flavors = "EndlessWaveManager.flavors.01.NEXT_WAVE__MORE_WILL_COME__IT".ListT().ToArray();

	}
	public void Update()
	{
		int count = BriraroAiManager.CURRENT.controllers.Count;
		if (count < this.EnemiesLastFrame)
		{
			int killedSinceLastFrame = this.EnemiesLastFrame - count;
			this.EnemiesKilledThisWave += this.EnemiesLastFrame - count;
			string str = "EndlessWaveManager.02.".T();
			for (int i = 0; i < killedSinceLastFrame; i++)
			{
				this.TotalKilled++;
				// str is overwritten on each kill, so each message shows only the running total.
				str = this.TotalKilled + string.Empty;
				if (!this.isNotStandardEndless)
				{
					TextManager.DisplayQuick(str.Split(new char[]
					{
						'|'
					}), false, 0.3f);
				}
			}
			// Wave n needs (n+1)² kills: 4 for wave 1, 9 for wave 2.
			int waveKillTarget = (this.CurrentWave + 1) * (this.CurrentWave + 1);
			if (this.EnemiesKilledThisWave >= waveKillTarget)
			{
				this.EnemiesKilledThisWave = 0;
				if (this.CurrentWave != 0 && !this.isNotStandardEndless)
				{
					str = this.TotalKilled + "|" + this.flavors[Random.Range(0, this.flavors.Length)];
					TextManager.DisplayQuick(str.Split(new char[]
					{
						'|'
					}), false, 0.3f);
				}
				this.CurrentWave++;
				// MakeAllTemplatesHarder is called on every wave-up that reaches wave 3 or above.
				if (this.CurrentWave >= 3)
				{
					this.spawner.MakeAllTemplatesHarder();
				}
				// After a wave-up the cap no longer includes Start's +1; wave 2 with offset 0
				// gives 2.
				this.spawner.MaxEnemiesOnScene = this.CurrentWave + this.StartingWaveOffset;
			}
		}
		this.EnemiesLastFrame = BriraroAiManager.CURRENT.controllers.Count;
	}
	private BriraroAiSpawner spawner;
	public int CurrentWave = 1;
	public int StartingWaveOffset;
	private bool isNotStandardEndless = false;
	private string[] flavors;
	private int EnemiesLastFrame;
	private int EnemiesKilledThisWave;
	private int TotalKilled;
	private bool introDisplayed;
}
