/*
 * Holds the achievement counters as public fields so Json.NET can write the whole object to the
 * save and read it back. Each attack kind has its own counter object, and the rifle and shotgun
 * also tally kills per shot. The methods only add one, keep a running maximum, or zero the
 * per-game and per-weapon tallies.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The counts that AchievementManager keeps, in the form the AchievementSerializer saves.
/// </summary>
public class AchievementStats
{
    public class LevelStats
    {
        public int EnemiesOnLevel;
    }

    public class KillStats
    {
        public int kills;

        public void PrimaryKill()
        {
            kills++;
        }
    }

    public class KatanaStats : KillStats
    {
        public int throwKills;
        public float longestThrowKill;
        public int bulletsCut;
        public int enemiesAttached;

        public void ThrowKill(float distance)
        {
            throwKills++;
            // Only the longest throw is kept: distances 6 then 4 leave 6.
            longestThrowKill = Mathf.Max(longestThrowKill, distance);
        }

        public void BulletCut()
        {
            bulletsCut++;
        }

        public void EnemieAttached()
        {
            enemiesAttached++;
        }
    }

    /// <summary>
    /// Kills counted per shot, so that one shot killing several enemies shows up.
    /// </summary>
    public class ShotKillStats : KillStats
    {
        public int mostKillsWithOneShot;
        public Dictionary<int, int> shotKills = new Dictionary<int, int>();

        public void PrimaryKill(int shotId)
        {
            // Keeps kills as the total over all shots.
            PrimaryKill();
            int killsOfShot;
            // An unseen shot id gives 0, so shot 7's first kill stores 1 and its second stores 2,
            // raising mostKillsWithOneShot to at least 2.
            shotKills.TryGetValue(shotId, out killsOfShot);
            shotKills[shotId] = ++killsOfShot;
            mostKillsWithOneShot = Mathf.Max(mostKillsWithOneShot, killsOfShot);
        }

        public void ClearShotKills(int shotId)
        {
            // A later kill with the same id counts from 1 again.
            shotKills.Remove(shotId);
        }
    }

    public class WeaponStats
    {
        public int jumpKills;
        public int endlessKills;
        public int headshotKills;
        public int bulletsShot;
        public int bulletsDestroyed;
        public int currentGameBulletsShot;
        public int currentWeaponBulletsShot;

        public void HeadshotKill()
        {
            headshotKills++;
        }

        /// <summary>
        /// Raises the lifetime count and both current tallies; only the last two are ever reset.
        /// </summary>
        public void BulletShot()
        {
            bulletsShot++;
            currentGameBulletsShot++;
            currentWeaponBulletsShot++;
        }

        public void BulletDestroyed()
        {
            bulletsDestroyed++;
        }

        /// <summary>
        /// The weapon in hand is gone; its shots stop counting.
        /// </summary>
        public void CleanCurrentWeapon()
        {
            currentWeaponBulletsShot = 0;
        }

        /// <summary>
        /// Lifetime bulletsShot is left as it is.
        /// </summary>
        public void ClearCurrentGameStats()
        {
            currentGameBulletsShot = 0;
            currentWeaponBulletsShot = 0;
        }
    }

    public WeaponStats Weapon = new WeaponStats();
    public KatanaStats Katana = new KatanaStats();
    public KillStats Melee = new KillStats();
    public KillStats Pistol = new KillStats();
    public ShotKillStats Rifle = new ShotKillStats();
    public ShotKillStats Shotgun = new ShotKillStats();
}
