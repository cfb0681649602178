/*
 * Fires in bursts of seriesLength shots. Each shot decrements the counter. While shots remain, the
 * normal delay applies. On the last shot, the long delay plus up to attackDelay/10 of random time
 * applies, and the counter refills. With seriesLength 5, that gives four normal gaps and then a
 * long one. IsInMiddleOfSeries is true while the counter is neither full nor zero. Shots alert AIs
 * within 5 units.
 */
using UnityEngine;

public class MachineGunBriraroAiWeapon : GunBriraroAiWeapon
{
	public float longAttackDelay = 1.5f;

	public int seriesLength = 5;

	private int _currentSeries;

	private void Awake()
	{
		BriraroAiPosition = new Vector3(-0.091f, 0.426f, -0.025f);
		VirtualPosition = new Vector3(0f, 0.1459759f, -0.4270722f);
		Initialize();
	}

	private void Start()
	{
		_currentAttackDelay = attackDelay;
		_currentSeries = seriesLength;
	}

	public override void Attack(Vector3 target)
	{
		if (IsAttackReady())
		{
			ShootHappened = true;
			if (shootSfxPrefab != null)
			{
				AudioManager.Instance.PlaySound(shootSfxPrefab, base.transform.position);
			}
			SpawnBullet(target);
			_currentSeries--;
			if (_currentSeries > 0)
			{
				ResetAttackDelay();
			}
			else
			{
				ResetAttackDelayLong();
				_currentSeries = seriesLength;
			}
			BriraroAiManager.CURRENT.AlertInRadius(base.transform.position, 5f, 0f, 0f);
		}
	}

	private void ResetAttackDelayLong()
	{
		_currentAttackDelay = longAttackDelay + Random.Range(0f, attackDelay / 10f);
	}

	public override bool IsInMiddleOfSeries()
	{
		return _currentSeries != seriesLength && _currentSeries != 0;
	}
}
