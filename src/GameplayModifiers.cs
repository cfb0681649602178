using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The gameplay modifiers in force. Each public bool field is one modifier; GameData's Mod
/// elements name them by field (boolName), and the menus, EndlessControl and LevelSetup switch
/// them by that name. The player's own choices are kept in the save under the field name; a
/// challenge forces its modifiers on until it is reset.
/// </summary>
public class GameplayModifiers
{
    private static GameplayModifiers current;
    private static ChallengeInfo currentChallenge;

    public static List<ModInfo> AllMods = new List<ModInfo>();
    public static List<ChallengeInfo> AllChallenges = new List<ChallengeInfo>();
    public static Dictionary<int, ChallengeProgressInfo> ChallengeProgressData = new Dictionary<int, ChallengeProgressInfo>();

    public bool BigHead;
    public bool BulletsOnlyStun;
    public bool Chibi;
    public bool DoubleStunDoesntKill;
    public bool EnemiesVisibleOnlyOnMove;
    public bool FasterEnemies;
    public bool FasterMovement;
    public bool FreeLookaround;
    public bool KatanaOnly;
    public bool KillingTakedown;
    public bool KillingThrows;
    public bool LongEnemyStun;
    public bool MinimalTimeScaleHighr;
    public bool MinimalTimeScaleZero;
    public bool MoreBullets;
    public bool NoGunPickup;
    public bool NoShooting;
    public bool NoTakedowns;
    public bool NoWeaponPickup;
    public bool OnlyGunPickup;
    public bool OnlyOneBullet;
    public bool POWER;
    public bool PlayablePause;
    public bool PrototypeVision;
    public bool Pumpkins;
    public bool ShortEnemyStun;
    public bool SlowerEnemies;
    public bool WeaponsDontBreakThrow;
    public bool noRestarts;
    public bool noSlomoJump;

    /// <summary>
    /// Made on first use from the modifiers the save holds.
    /// </summary>
    public static GameplayModifiers CURRENT
    {
        get
        {
            if (current == null)
            {
                current = new GameplayModifiers();
                current.LoadFromSave();
            }
            return current;
        }
    }

    /// <summary>
    /// Setting a challenge switches its modifiers on.
    /// </summary>
    public static ChallengeInfo CurrentChallenge
    {
        get { return currentChallenge; }
        set
        {
            currentChallenge = value;
            if (value == null)
            {
                return;
            }
            foreach (ModInfo mod in value.ModFields.Where(m => m != null && m.Mod != null))
            {
                mod.Mod.SetValue(CURRENT, true);
            }
        }
    }

    /// <summary>
    /// Leaves the challenge and puts back the player's own modifiers.
    /// </summary>
    public static void ResetChallenge()
    {
        currentChallenge = null;
        CURRENT.LoadFromSave();
    }

    private static IEnumerable<FieldInfo> ModifierFields()
    {
        return typeof(GameplayModifiers).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(bool));
    }

    private void LoadFromSave()
    {
        foreach (FieldInfo field in ModifierFields())
        {
            object saved = SaveManager.Instance.GetValue(field.Name, false);
            field.SetValue(this, saved is bool && (bool)saved);
        }
    }

    /// <summary>
    /// Enemy bullets speed up and slow down with the enemies.
    /// </summary>
    public float GetEnemyBulletSpeedModifier()
    {
        float modifier = 1f;
        if (FasterEnemies)
        {
            modifier *= 1.2f;
        }
        if (SlowerEnemies)
        {
            modifier *= 0.75f;
        }
        return modifier;
    }

    /// <summary>
    /// True when a modifier forbids something that the tutorials teach.
    /// </summary>
    public bool UntutorialableModsActive()
    {
        return NoShooting || NoGunPickup || NoWeaponPickup || OnlyGunPickup || KatanaOnly || NoTakedowns;
    }

    /// <summary>
    /// Lists the long names of the active modifiers as uptitles.
    /// </summary>
    public void ShowActiveMods(bool loop)
    {
        XDocument gameData = XDocument.Parse(Resources.Load<TextAsset>("GameData").text);
        List<XElement> mods = gameData.Descendants("Mods").Descendants("Mod").ToList();
        foreach (FieldInfo field in ModifierFields())
        {
            XElement mod = mods.Find(m => m.Attribute("boolName").Value == field.Name);
            if ((bool)field.GetValue(this) && mod != null)
            {
                TextManager.AddUptitleToQueue(mod.Attribute("longName").Value.T());
            }
        }
        TextManager.THIS.LoopUptitles = loop;
    }
}
