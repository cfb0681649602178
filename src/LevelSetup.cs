/*
 * Loads story levels, endless levels, gameplay mods and challenges from the "GameData" XML text
 * resource into static lists. It answers lookups over those lists and drives the setup of each
 * scene and the moves between scenes. Awake runs the loaders in a fixed order: mods, then
 * challenges, then saved challenge progress, then levels. It then resolves CurrentLevelInfo for
 * the loaded scene and applies its extra components, flow control and endless mode. Start and
 * Update record timing and analytics and start the music after loading settles. The static methods
 * advance, restart or unlock levels from CurrentLevelInfo and write progress through SaveManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using SHReplays;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A component placed in a scene. Its instance methods set up that scene, while its static members
/// hold level data that lives across scene loads.
/// </summary>
public class LevelSetup : MonoBehaviour
{
    /// <summary>
    /// Pairs the number from an endless level's optional "id" attribute with that level's localized
    /// name. AddEndlessLevelInfo fills these.
    /// </summary>
    public struct LevelID{
        public int ID;
        public string LevelSHName;
    };
    /// <summary>
    /// Filled only by AddEndlessLevelInfo, for endless levels that carry an "id" attribute.
    /// </summary>
    public static List<LevelID> LevelIDs = new List<LevelID>();
    public static bool endllessEnded = false;
	/// <summary>
	/// Set at the end of a full PrepareChallenges pass. The early return taken when challenges
	/// already exist leaves it unchanged.
	/// </summary>
	public static bool challengesPrepared = false;
    /// <summary>
    /// Set in Awake when the scene contains an object named "EndlessControl".
    /// </summary>
    public static bool IsEndless { get; private set; }
    /// <summary>
    /// Set in Awake when the scene contains an object named "_SegwayOmni".
    /// </summary>
    public static bool IsMenu { get; private set; }

    /// <summary>
    /// Story levels in XML order. When they are loaded through LoadStoryLevels, each level's ID
    /// equals its index, so the index-based and ID-based lookups agree.
    /// </summary>
    public static List<LevelInfo> Levels = new List<LevelInfo>();

    /// <summary>
    /// Endless levels. Their IDs start at 1337, which keeps them apart from the story IDs that
    /// start at 0.
    /// </summary>
    public static List<LevelInfo> EndlessLevels = new List<LevelInfo>();

    /// <summary>
    /// Reset to 0 by LoadNextLevel and LevelResetPlaycount, raised by RestartLevel, and reported as
    /// AttemptNumber in Start.
    /// </summary>
    public static int CurrentLevelPlayCount;
    /// <summary>
    /// Reset by LoadNextLevel, RestartLevel and PrepareForLoadingLevel.
    /// </summary>
    public static int CurrentGameKills = 0;

    /// <summary>
    /// Captured in Start. UnlockNextLevel subtracts these from the current clocks to get the
    /// attempt durations.
    /// </summary>
    public static float RealTimeStartTime;
    public static float GameTimeStartTime;

    /// <summary>
    /// Each entry carries the timestamp prefix added by RegisterEvent.
    /// </summary>
    public static List<string> eventLog = new List<string>();

    /// <summary>
    /// Static, so it survives scene loads. LoadNextLevelInternal and LoadLevel(int) set it before a
    /// load, and Awake resolves it from the scene name when it is null or has ID -1.
    /// </summary>
    public static LevelInfo CurrentLevelInfo = null;

    public static bool newEndlessUnlocked = false;

    /// <summary>
    /// Instantiated in Start only when the scene has no LevelFlowControl of its own.
    /// </summary>
    public GameObject DefaultLevelFlowControlPrefab;

    /// <summary>
    /// Parsed from the "GameData" text resource by whichever loader runs first while it is null;
    /// later loaders reuse the parsed document.
    /// </summary>
    static XDocument gameDataXml = null;

    bool firstFrame = true;

    /// <summary>
    /// Update counts this down only on frames whose unscaled delta is below 0.1 s. Starting at 10,
    /// it reaches -1 on the 11th such frame, and ScriptsHaveLoaded runs on the 12th. Slow frames
    /// pause the count without resetting it.
    /// </summary>
    private int loadingCounter = 10;

    /// <summary>
    /// Assigned in Start, so it is null until the first scene's Start has run, and afterwards it
    /// refers to the most recent scene's instance.
    /// </summary>
    public static LevelSetup Instance;
    /// <summary>
    /// Becomes true once the Update countdown finishes, and stops further countdown work.
    /// </summary>
    public bool ScriptsLoaded;

    /// <summary>
    /// Takes every Level element under any Story element and passes its position as the ID. The
    /// first level gets 0, the next 1, and so on in document order.
    /// </summary>
    private static void LoadStoryLevels(XDocument data)
    {
         var storyHolders = data.Descendants("Story");
        var storyHolderChildren = storyHolders.Descendants("Level");
        // Materializes the query once, so the loop's indexing and count don't re-run the
        // descendant search.
        var list = storyHolderChildren as IList<XElement> ?? storyHolderChildren.ToList();
        for (int i = 0; i < list.Count(); i++)
        {
            AddLevelInfo(list[i], i);
        }
    }

    /// <summary>
    /// Builds one LevelInfo from a Level element and appends it to Levels. The "scene" attribute is
    /// required: without it, reading Value throws. The default id of -1 marks a level not placed by
    /// LoadStoryLevels.
    /// </summary>
    public static void AddLevelInfo(XElement element, int id = -1)
    {
        XAttribute levelLocation = element.Attribute("scene");

        LevelInfo levelInfo = new LevelInfo();
        levelInfo.SceneFileName = levelLocation.Value;
        // These three flags are true whenever the attribute exists, whatever its text, so
        // intermission="false" still sets IsIntermission.
        levelInfo.IsIntermission = !(element.Attribute("intermission") == null);
        levelInfo.IgnoreInChallenges = !(element.Attribute("ignoreInChallenges") == null);
        levelInfo.IsTalking = !(element.Attribute("talking") == null);

        // UniqueSHName holds the text after T(), while RawName keeps the attribute as written. The
        // name lookups compare against UniqueSHName.
        if (element.Attribute("name") != null)
        {
            levelInfo.UniqueSHName = element.Attribute("name").Value.T();
            levelInfo.RawName = element.Attribute("name").Value;
        }

        if (element.Attribute("excludeFromChallenges") != null)
        {
            // A comma-separated list of challenge IDs: "3,7" adds 3 and 7. An empty entry, such as
            // the one after a trailing comma, throws FormatException. GetNextLevelInfo skips a
            // level whose list holds the current challenge's ID.
            string[] exclude = element.Attribute("excludeFromChallenges").Value.Split(',');
            foreach (string eId in exclude)
            {
                int convertedId = int.Parse(eId);
                levelInfo.ExcludeFromChallenges.Add(convertedId);
            }
        }

        // The par times use float.Parse, which follows the current culture's number format.
        if (element.Attribute("rt") != null)
        {
            levelInfo.realTimePar = float.Parse(element.Attribute("rt").Value);
        }

        if (element.Attribute("gt") != null)
        {
            levelInfo.gameTimePar = float.Parse(element.Attribute("gt").Value);
        }

        if (element.Attribute("ht") != null)
        {
            levelInfo.hotswitchTimePar = float.Parse(element.Attribute("ht").Value);
        }

        if (element.Attribute("mt") != null)
        {
            levelInfo.modTimePar = float.Parse(element.Attribute("mt").Value);
        }	
		
        levelInfo.Tags = element.Value.T().Split(',');
        levelInfo.Tags = new[] {"▀▄ █ ▌ ░ ▒ ▓ ■▪", "▀▄ █ ▌ ░ ▒ ▓ ■▪", "▀▄ █ ▌ ░ ▒ ▓ ■▪", "▀▄ █ ▌ ░ ▒ ▓ ■▪", "▀▄ █ ▌ ░ ▒ ▓ ■▪", "▀▄ █ ▌ ░ ▒ ▓ ■▪"};
		
        //additional flags
        if (element.Attribute("interapp") != null)
        {
            levelInfo.interapp = (string)element.Attribute("interapp");
        }

        // Awake later splits this on '|' into component type names or "rpl:" entries.
        if (element.Attribute("addObject") != null)
        {
            levelInfo.AdditionalComponent = (string) element.Attribute("addObject");
        }

        // When set, RestartLevel launches this level instead of showing the restart view.
        if (element.Attribute("onRestart") != null)
        {
            levelInfo.LevelOnRestart = element.Attribute("onRestart").Value;
        }

        // The name of the child under the "FlowControl"-tagged object that Awake activates.
        if (element.Attribute("flowControl") != null)
        {
            levelInfo.FlowControl = element.Attribute("flowControl").Value;
        }

        if (element.Attribute("secrets") != null)
        {
            levelInfo.Secrets = int.Parse(element.Attribute("secrets").Value);
        }

        // ScriptsHaveLoaded uses this as a key into AudioManager.AudioClips. Story levels without
        // the attribute fall back to "MUSIC_1".
        if (element.Attribute("levelmusic") != null)
        {
            levelInfo.LevelMusic = element.Attribute("levelmusic").Value;
        }
        else
        {
            levelInfo.LevelMusic = "MUSIC_1";
        }

        levelInfo.LevelTime.challengesTime = new Dictionary<int, float>();	
		
        // Reads an attribute named "challenge_" plus the ID for each known challenge; for
        // challenge 4 that is "challenge_4". This only finds pars if PrepareChallenges has already
        // filled AllChallenges, which is why Awake loads challenges before levels.
        for (int i = 0; i < GameplayModifiers.AllChallenges.Count; i++)
        {
            ChallengeInfo challengeInfo = GameplayModifiers.AllChallenges[i];
            if (element.Attribute("challenge_" + challengeInfo.ID) != null)
            {
                levelInfo.ChallengesTimesPars.Add(challengeInfo.ID, float.Parse(element.Attribute("challenge_" + challengeInfo.ID).Value));
            }
        }
        // Story levels get their XML position here. A level added directly keeps -1, the same ID
        // the scene-name lookup gives its not-found placeholder.
        levelInfo.ID = id;

        Levels.Add(levelInfo);
    }

    /// <summary>
    /// Builds one endless LevelInfo and appends it to EndlessLevels. As with story levels, "scene"
    /// is required. Unlike story levels, RawName here is also passed through T().
    /// </summary>
    public static void AddEndlessLevelInfo(XElement element)
    {
        XAttribute sceneLocation = element.Attribute("scene");

        LevelInfo levelInfo = new LevelInfo();
        levelInfo.SceneFileName = sceneLocation.Value;
        levelInfo.endlessInfo = new EndlessInfo();

        if (element.Attribute("name") != null)
        {
            levelInfo.UniqueSHName = element.Attribute("name").Value.T();
            levelInfo.RawName = element.Attribute("name").Value.T();
        }

        // Resolved at parse time, so only story levels and endless levels already parsed above
        // this element can match. Otherwise the result is a placeholder with ID -1. The
        // "requirePrevLevel" attribute below writes the same field, so it wins when both are
        // present.
        if (element.Attribute("levelRequired") != null)
        {
            levelInfo.endlessInfo.requirePrevLevel =
            GetLevelInfoBySceneFileName((string) element.Attribute("levelRequired"));
        }

        if (element.Attribute("killsRequired") != null)
        {
            // The explicit int conversion of an XAttribute throws FormatException on text that is
            // not an integer.
            levelInfo.endlessInfo.killsRequired = (int) element.Attribute("killsRequired");
        }

        if (element.Attribute("requiredLevelScore") != null)
        {
            // Stored only as a name here. LoadEndlessLevels resolves it after every endless level
            // has been parsed, so it may name a level that comes later in the XML.
            levelInfo.endlessInfo.requiredLevelName = (string) element.Attribute("requiredLevelScore");

            if (element.Attribute("killsOnLevelRequired") != null)
            {
                levelInfo.endlessInfo.killsOnLevelRequired = (int) element.Attribute("killsOnLevelRequired");
            }
        }

        if (element.Attribute("requirePrevLevel") != null)
        {
            levelInfo.endlessInfo.requirePrevLevel = GetLevelInfoBySceneFileName((string)element.Attribute("requirePrevLevel"));
        }

        if (element.Attribute("storyFinished") != null)
        {
            // The explicit bool conversion accepts "true"/"false" or "1"/"0", and throws on other
            // text.
            levelInfo.endlessInfo.storyFinishedRequired = (bool) element.Attribute("storyFinished");
        }

        if (element.Attribute("flowControl") != null)
        {
            levelInfo.FlowControl = element.Attribute("flowControl").Value;
        }

        if (element.Attribute("addObject") != null)
        {
            levelInfo.AdditionalComponent = element.Attribute("addObject").Value;
        }

        // An unknown mode falls back to Standard. With no attribute at all, Mode keeps the value
        // LevelInfo starts with.
        if (element.Attribute("mode") != null)
        {
            switch (element.Attribute("mode").Value)
            {
                case "raceToKill":
                    levelInfo.Mode = EndlessControl.EndlessMode.RaceToKillCount;
                    break;

                case "timed":
                    levelInfo.Mode = EndlessControl.EndlessMode.TimedLimited;
                    break;

                case "standard":
                    levelInfo.Mode = EndlessControl.EndlessMode.Standard;
                    break;

                default:
                    levelInfo.Mode = EndlessControl.EndlessMode.Standard;
                    break;
            }
        }

		if (element.Attribute("timeMode") != null)
		{
			// Only "realTime" turns on real-time timing; any other value gives in-game time.
			switch (element.Attribute("timeMode").Value)
			{
				case "ingameTime":
					levelInfo.IsRealTimed = false;
					break;

				case "realTime":
					levelInfo.IsRealTimed = true;
					break;

				default:
					levelInfo.IsRealTimed = false;
					break;
			}
		}
		
        levelInfo.Tags = element.Value.T().Split(',');

        // The first endless level gets 1337, the next 1338, and so on. The counter is static and
        // is not reset here, so loading endless levels again continues the sequence.
        levelInfo.ID = 1337 + endlessCounter;
        endlessCounter++;

        // The optional "id" attribute doesn't change the level's ID; it is only recorded in
        // LevelIDs next to the level's name.
        if (element.Attribute("id") != null)
        {
            LevelID ld;
            ld = new LevelID();
            ld.ID = int.Parse(element.Attribute("id").Value);
            ld.LevelSHName = levelInfo.UniqueSHName;
            LevelIDs.Add(ld);
        }

        EndlessLevels.Add(levelInfo);
    }

    /// <summary>
    /// Searches endless levels only, in two passes. It first matches the scene name joined with
    /// GetAdditionalObjectOnLevel(), then the bare scene name, so a key that includes the suffix
    /// selects that exact variant. When nothing matches it returns a fresh placeholder that is not
    /// added to the list.
    /// </summary>
    public static LevelInfo GetEndlessLevelInfoBySceneFileName(string levelName)
    {
        for (int i = 0; i < EndlessLevels.Count; i++)
        {
            if (EndlessLevels[i].SceneFileName + EndlessLevels[i].GetAdditionalObjectOnLevel() == levelName)
            {
                return EndlessLevels[i];
            }
        }
        for (int i = 0; i < EndlessLevels.Count; i++)
        {
            if (EndlessLevels[i].SceneFileName == levelName)
            {
                return EndlessLevels[i];
            }
        }

        return new LevelInfo {SceneFileName = levelName};
    }

    /// <summary>
    /// Tries four passes in order: story levels with the suffixed key, endless levels with the
    /// suffixed key, story levels by bare scene name, then endless levels by bare scene name. A
    /// story level wins over an endless level with the same key. The result is never null: when
    /// nothing matches it is a placeholder with ID defID, so callers test for ID -1.
    /// </summary>
    public static LevelInfo GetLevelInfoBySceneFileName(string levelName, int defID = -1)
    {
        for (int i = 0; i < Levels.Count; i++)
        {
            LevelInfo info = Levels[i];
            if ((info.SceneFileName + info.GetAdditionalObjectOnLevel()) == levelName)
            {
                return info;
            }
        }
        for (int i = 0; i < EndlessLevels.Count; i++)
        {
            if (EndlessLevels[i].SceneFileName + EndlessLevels[i].GetAdditionalObjectOnLevel() == levelName)
            {
                return EndlessLevels[i];
            }
        }

        for (int i = 0; i < Levels.Count; i++)
        {
            LevelInfo info = Levels[i];
            if (info.SceneFileName == levelName)
            {
                return info;
            }
        }
        for (int i = 0; i < EndlessLevels.Count; i++)
        {
            if (EndlessLevels[i].SceneFileName == levelName)
            {
                return EndlessLevels[i];
            }
        }
        //not found
        return new LevelInfo { SceneFileName = levelName, ID = defID };
    }

    public static LevelInfo GetLevelInfoByUniqueSHName(string levelName)
    {
        // The stored name may be a raw key or an already translated name, so both the argument and
        // its localized form are compared.
        string tName = LocalizationManager.Instance.GetLocalized(levelName);
        for (int i = 0; i < Levels.Count; i++)
        {
            if (Levels[i].UniqueSHName == levelName || Levels[i].UniqueSHName == tName)
            {
                return Levels[i];
            }
        }
        for (int i = 0; i < EndlessLevels.Count; i++)
        {
            if (EndlessLevels[i].UniqueSHName == levelName || EndlessLevels[i].UniqueSHName == tName)
            {
                return EndlessLevels[i];
            }
        }
        //not found
        return new LevelInfo {UniqueSHName = levelName};
    }

    /// <summary>
    /// Story levels are searched before endless ones. An unknown ID yields a placeholder for the
    /// currently loaded scene with ID 0, which is also the first story level's ID.
    /// </summary>
    public static LevelInfo GetLevelInfoByID(int id)
    {
        for (int i = 0; i < Levels.Count; i++)
        {
            LevelInfo info = Levels[i];
            if (info.ID == id)
            {
                return info;
            }
        }
        for (int i = 0; i < EndlessLevels.Count; i++)
        {
            LevelInfo info = EndlessLevels[i];
            if (info.ID == id)
            {
                return info;
            }
        }

        LevelInfo li;
        li = new LevelInfo();
        li.SceneFileName = Application.loadedLevelName;
        li.ID = 0;
        return li;
    }

    static int endlessCounter = 0;
    /// <summary>
    /// Works in two phases. Every endless level is parsed first, and only then are the references
    /// by name resolved, so a level may depend on one defined later in the XML.
    /// </summary>
    static void LoadEndlessLevels(XDocument data)
    {
        var storyHolders = data.Descendants("Endless");
        var storyHolderChildren = storyHolders.Descendants("Level");

        foreach (XElement node in storyHolderChildren)
        {
            AddEndlessLevelInfo(node);
        }

        //after all levels are loaded, prepare levelInfo objects

        foreach (LevelInfo levelInfo in EndlessLevels)
        {
            // Runs for every endless level, including ones already in the list from an earlier
            // load.
            levelInfo.LoadLevelKillInfo();
            if (levelInfo.endlessInfo.requiredLevelName != null)
            {
                levelInfo.endlessInfo.requiredLevelScore = GetEndlessLevelInfoBySceneFileName(levelInfo.endlessInfo.requiredLevelName);
            }
        }
    }

    /// <summary>
    /// For example, "scenario X loaded" is stored as "jan 05 14:03:09: scenario X loaded".
    /// </summary>
    public static void RegisterEvent(string eventDescription)
    {
        eventLog.Add(GetCurrentTimestamp() + eventDescription);
    }

    /// <summary>
    /// Builds the prefix from the month abbreviation in the invariant culture, lowercased, then the
    /// two-digit day, the two-digit time and a trailing ": ".
    /// </summary>
    public static string GetCurrentTimestamp()
    {
        System.Text.StringBuilder eventSB = new System.Text.StringBuilder();
        eventSB.Append(System.DateTime.Now.ToString("MMM", CultureInfo.InvariantCulture).ToLower());
        eventSB.Append(" ");
        eventSB.Append(System.DateTime.Now.Day.ToString("D2"));
        eventSB.Append(" ");
        eventSB.Append(System.DateTime.Now.Hour.ToString("D2") + ":" + System.DateTime.Now.Minute.ToString("D2") + ":" + System.DateTime.Now.Second.ToString("D2"));
        eventSB.Append(": ");
        return eventSB.ToString();
    }

    /// <summary>
    /// Each list is loaded only while it holds fewer than two entries. Loading appends, so a list
    /// that already holds one entry keeps it.
    /// </summary>
    public static void PrepereLevels()
    {
        if (Levels.Count < 2 || EndlessLevels.Count < 2)
        {
            if (gameDataXml == null)
            {
                TextAsset textRawFile = Resources.Load<TextAsset>("GameData");
                gameDataXml = XDocument.Parse(textRawFile.text);
            }
            if (Levels.Count < 2)
            {
                LoadStoryLevels(gameDataXml);
            }
            if (EndlessLevels.Count < 2)
            {
                LoadEndlessLevels(gameDataXml);
            }
        }
    }

    /// <summary>
    /// Creates one ModInfo per Mod element. Each links, by reflection, to the public bool field of
    /// GameplayModifiers named in "boolName"; if no such field exists, Find leaves Mod null. Once
    /// mods exist, it returns without adding any, and Awake calls it before PrepareChallenges,
    /// which looks mods up by ID.
    /// </summary>
    private static void PrepareMods()
    {
        if (gameDataXml == null)
        {
            TextAsset textRawFile = Resources.Load<TextAsset>("GameData");
            gameDataXml = XDocument.Parse(textRawFile.text);
        }

        if (GameplayModifiers.AllMods.Count > 0)
        {
            return;
        }

        var rootNode = gameDataXml.Descendants("Mods");
        var modsRootNode = rootNode.Descendants("Mod");
        var modsList = modsRootNode as IList<XElement> ?? modsRootNode.ToList();

        for (int i = 0; i < modsList.Count(); i++)
        {
            ModInfo modInfo = new ModInfo();
            // GetFields with no arguments returns public fields, both static and instance.
            var fields = typeof (GameplayModifiers).GetFields();
            modInfo.Mod = fields.ToList().Find(field => field.FieldType == typeof (bool) && field.Name == modsList[i].Attribute("boolName").Value);
            modInfo.ID= int.Parse(modsList[i].Attribute("id").Value);
            GameplayModifiers.AllMods.Add(modInfo);
        }
    }

    /// <summary>
    /// Creates one ChallengeInfo per challenge element. The "name", "id" and "mods" attributes are
    /// required. Each entry in "mods" is a mod ID looked up in AllMods, so PrepareMods must run
    /// first; an ID with no match adds Find's default value.
    /// </summary>
    private static void PrepareChallenges()
    {
        if (gameDataXml == null)
        {
            TextAsset textRawFile = Resources.Load<TextAsset>("GameData");
            gameDataXml = XDocument.Parse(textRawFile.text);
        }

        if (GameplayModifiers.AllChallenges.Count > 0)
        {
            return;
        }

        var rootNode = gameDataXml.Descendants("Challenges");
        var chaRootNode = rootNode.Descendants("challenge");
        var chaList = chaRootNode as IList<XElement> ?? chaRootNode.ToList();

        for (int i = 0; i < chaList.Count(); i++)
        {
            ChallengeInfo cInfo = new ChallengeInfo();
            cInfo.Name = chaList[i].Attribute("name").Value;
            cInfo.ID = int.Parse(chaList[i].Attribute("id").Value);

            if (chaList[i].Attribute("grandPrize")!=null)
            {
                cInfo.GrandPrize = chaList[i].Attribute("grandPrize").Value;
            }
            if (chaList[i].Attribute("unlockRequirement") != null)
            {
                cInfo.UnlockRequirement = int.Parse(chaList[i].Attribute("unlockRequirement").Value);
            }
            string[] mods = chaList[i].Attribute("mods").Value.Split(',');
            List<FieldInfo> fieldList = new List<FieldInfo>();
            for (int j = 0; j < mods.Length; j++)
            {
                string mod = mods[j];
                int modId = int.Parse(mod);
                ModInfo forcedInfo = GameplayModifiers.AllMods.Find(m => m.ID == modId);
                cInfo.ModFields.Add(forcedInfo);
            }

            // The "PUMPKIN" challenge is parsed but is only kept when SettingsInit.IsHalloween is
            // true.
            if (!SettingsInit.IsHalloween && cInfo.Name == "PUMPKIN")
            {
                //skip
            }
            else
            {
                GameplayModifiers.AllChallenges.Add(cInfo);
            }
        }
		challengesPrepared = true;
    }

    /// <summary>
    /// Writes the current challenge's progress as JSON under "challengeProgressInfo" plus the ID
    /// (for example "challengeProgressInfo5") and saves at once. CurrentChallenge must be set and
    /// must have an entry in ChallengeProgressData, or the dictionary indexer throws.
    /// RefreshChallengeData reads this same key back.
    /// </summary>
    public static void SerializeCurrentChallengeInfo()
    {
        string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(GameplayModifiers.ChallengeProgressData[GameplayModifiers.CurrentChallenge.ID]);
        SaveManager.Instance.SetValue("challengeProgressInfo"+GameplayModifiers.CurrentChallenge.ID, jsonData);
        SaveManager.Instance.Save();
    }

    /// <summary>
    /// Loads the saved progress for each known challenge. An entry already in memory is kept
    /// instead of the saved one. It then copies each entry's HighestFinishedLevelName onto the
    /// matching ChallengeInfo.
    /// </summary>
    public static void RefreshChallengeData()
    {
        foreach (ChallengeInfo challengeInfo in GameplayModifiers.AllChallenges)
        {
            object data = SaveManager.Instance.GetValue("challengeProgressInfo" + challengeInfo.ID, null);
            if (data != null)
            {
                string jsonData = data as string;
                var cInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<ChallengeProgressInfo>(jsonData);
                if (!GameplayModifiers.ChallengeProgressData.ContainsKey(challengeInfo.ID))
                {
                    GameplayModifiers.ChallengeProgressData.Add(challengeInfo.ID, cInfo);
                }
            }
        }

        //sync progress data with challenge infos
        if (GameplayModifiers.ChallengeProgressData.Count > 0)
        {
            foreach (var challengeProgress in GameplayModifiers.ChallengeProgressData)
            {
                var challenge = GameplayModifiers.AllChallenges.Find(c => c.ID == challengeProgress.Key);
                challenge.HighestFinishedLevelName = challengeProgress.Value.HighestFinishedLevelName;
            }
        }
    }

    void Awake()
    {
        if (firstFrame)
        {
            firstFrame = false;
        }

        // The order matters. Challenges look up mods by ID, restoring progress walks
        // AllChallenges, and levels read challenge pars keyed by challenge ID.
        PrepareMods();
        PrepareChallenges();
        RefreshChallengeData();
        PrepereLevels();

        // The level is looked up again when none is set, or when the previous lookup returned a
        // placeholder with ID -1. A placeholder's suffix is appended to the scene name, so the
        // suffixed key is searched first.
        if (CurrentLevelInfo == null || CurrentLevelInfo.ID == -1)
        {
            CurrentLevelInfo = (CurrentLevelInfo != null)
                ? GetLevelInfoBySceneFileName(Application.loadedLevelName + CurrentLevelInfo.GetAdditionalObjectOnLevel())
                : GetLevelInfoBySceneFileName(Application.loadedLevelName);
        }

        if (GetCurrentLevelInfo().GetAdditionalObjectOnLevel().StartsWith("rpl:") || GetCurrentLevelInfo().GetAdditionalObjectOnLevel() != string.Empty)
        {
            // Adds components to a new "Init" object. Empty entries, as in "A||B", are skipped. An
            // entry starting with "rpl:" becomes a BralarixStarter whose replayName is the rest:
            // "rpl:intro" gives "intro". Any other entry is resolved with Type.GetType, so the
            // name must be one it can resolve.
            GameObject init = new GameObject("Init");
            foreach (string scriptName in GetCurrentLevelInfo().AdditionalComponent.Split('|'))
            {
                if (scriptName.Length == 0)
                {
                    continue;
                }
                if (scriptName.StartsWith("rpl:"))
                {
                    var rpl = init.AddComponent<BralarixStarter>();
                    rpl.replayName = scriptName.Substring(4);
                }
                else
                {
                    Type scriptType = Type.GetType(scriptName);
                    init.AddComponent(scriptType);
                }
            }
        }

        // Activates only the named child and deactivates its siblings, but only when no child is
        // already active, so a scene that starts with an active flow control keeps it. A level
        // that names a flow control needs a "FlowControl"-tagged object in the scene.
        string flowControlToEnable = GetCurrentLevelInfo().FlowControl;
        if (!string.IsNullOrEmpty(flowControlToEnable))
        {
            GameObject controlHolder = GameObject.FindGameObjectWithTag("FlowControl");
            bool alreadySwitched = false;

            for (int i = 0; i < controlHolder.transform.childCount; i++)
            {
                Transform flowControl = controlHolder.transform.GetChild(i);
                if (flowControl.gameObject.activeSelf)
                {
                    alreadySwitched = true;
                    break;
                }
            }

            if (!alreadySwitched)
            {
                for (int i = 0; i < controlHolder.transform.childCount; i++)
                {
                    Transform flowControl = controlHolder.transform.GetChild(i);
                    flowControl.gameObject.SetActive(flowControl.name.Equals(flowControlToEnable));
                }
            }
        }

        // Both flags come from object names in the scene, not from the level data.
        IsEndless = GameObject.Find("EndlessControl") != null;
        IsMenu = GameObject.Find("_SegwayOmni") != null;

        // Copies the endless mode and timing choice from the level data onto the scene's
        // EndlessControl. This relies on CurrentLevelInfo having been resolved above.
        if (IsEndless)
        {
            EndlessControl control = FindObjectOfType<EndlessControl>();
            switch (CurrentLevelInfo.Mode)
            {
                case EndlessControl.EndlessMode.RaceToKillCount:
                    control.CurrentMode = EndlessControl.EndlessMode.RaceToKillCount;
                    break;

                case EndlessControl.EndlessMode.TimedLimited:
                    control.CurrentMode = EndlessControl.EndlessMode.TimedLimited;
                    break;

                default:
                    control.CurrentMode = EndlessControl.EndlessMode.Standard;
                    break;
            }
            control.isTimedRealTime = CurrentLevelInfo.IsRealTimed;
        }
    }

    /// <summary>
    /// Activates the child whose name matches and deactivates all the others; a name with no match
    /// deactivates every child. BlacknessCamera is enabled in every case.
    /// </summary>
    public void SwitchToFlowControl(string flowControlName)
    {
        string flowControlToEnable = flowControlName;
        if (!string.IsNullOrEmpty(flowControlToEnable))
        {
            GameObject controlHolder = GameObject.FindGameObjectWithTag("FlowControl");
            bool alreadySwitched = false;            

            if (!alreadySwitched)
            {
                for (int i = 0; i < controlHolder.transform.childCount; i++)
                {
                    Transform flowControl = controlHolder.transform.GetChild(i);
                    flowControl.gameObject.SetActive(flowControl.name.Equals(flowControlToEnable));
                }
            }
        }

        CameraManager.Instance.BlacknessCamera.enabled = true;
    }

    /// <summary>
    /// Runs after every Awake in the scene, so CurrentLevelInfo is already resolved when the
    /// analytics name and the start times are recorded here.
    /// </summary>
    void Start()
    {
        Cutinator.Reset();

        // If flow control doesn't exist in the scene, then instantiate default one
        if (FindObjectOfType<Assets.Scripts.Levels.LevelFlowControl>() == null && DefaultLevelFlowControlPrefab != null)
        {
            Instantiate(DefaultLevelFlowControlPrefab).name = "DefaultLevelFlowControl";
        }

		// With a known level, the analytics name is the scene name, an underscore and the
		// additional-object suffix.
		if ( CurrentLevelInfo != null )
			AnalProbe.CurrentPlaythrough.LevelName = Application.loadedLevelName + "_" + CurrentLevelInfo.GetAdditionalObjectOnLevel();
		else
			AnalProbe.CurrentPlaythrough.LevelName = Application.loadedLevelName;
        AnalProbe.CurrentPlaythrough.AttemptNumber = CurrentLevelPlayCount;
        RealTimeStartTime = Time.realtimeSinceStartup;
        GameTimeStartTime = Time.time;
        Instance = this;
    }

    /// <summary>
    /// Waits for a run of fast frames, counted by loadingCounter, before ScriptsHaveLoaded starts
    /// the music and removes the loading sound.
    /// </summary>
    void Update()
    {
        if (!ScriptsLoaded && Time.unscaledDeltaTime < 0.1f)
        {
            if (loadingCounter < 0)
            {
                ScriptsLoaded = true;
                ScriptsHaveLoaded();
            }
            else
            {
                loadingCounter--;
            }
        }
    }

    /// <summary>
    /// Plays nothing when LevelMusic is empty. With the Pumpkins modifier active it plays "MUSIC_8"
    /// and writes a "halloween" flag to the save data; otherwise it plays the level's own clip.
    /// CurrentLevelInfo must be set by now.
    /// </summary>
    void ScriptsHaveLoaded()
    {
        if (CurrentLevelInfo.LevelMusic != string.Empty)
        {
            if (GameplayModifiers.CURRENT.Pumpkins)
            {
                SaveManager.Instance.SetValue("halloween", true);
                AudioManager.Instance.PlayLoopedClip(AudioManager.AudioClips["MUSIC_8"], 1, AudioManager.Instance.mixerMusic);
            }
            else
            {
                AudioManager.Instance.PlayLoopedClip(AudioManager.AudioClips[CurrentLevelInfo.LevelMusic], 1, AudioManager.Instance.mixerMusic);
            }
        }
        RegisterEvent("scenario " + Application.loadedLevelName + " loaded");
        Destroy(GameObject.Find("audio: LevelLoadingSound"));
    }
    /// <summary>
    /// Sets CurrentLevelInfo before the load, so the next scene's Awake finds a level whose ID is
    /// not -1 and skips the lookup by scene name.
    /// </summary>
    public static void LoadNextLevelInternal()
    {
        CurrentLevelInfo = GetNextLevelInfo();
        LoadLevel(CurrentLevelInfo.SceneFileName);
    }

    /// <summary>
    /// Returns 0 when nothing matches, which looks the same as a match on the first level. The two
    /// methods below do the same.
    /// </summary>
    public static int GetLevelIndexByLevelName(string levelName)
    {
        for (int i = 0; i < Levels.Count; i++)
        {
            LevelInfo info = Levels[i];
            if (info.SceneFileName + info.GetAdditionalObjectOnLevel() == levelName)
            {
                return i;
            }
        }
        return 0;
    }
    public static int GetLevelIndexByName(string name)
    {
        for (int i = 0; i < Levels.Count; i++)
        {
            LevelInfo info = Levels[i];
            if (info.UniqueSHName == name)
            {
                return i;
            }
        }
        return 0;
    }
    public static int GetLevelIndexByID(int id)
    {
        for (int i = 0; i < Levels.Count; i++)
        {
            LevelInfo info = Levels[i];
            if (info.ID == id)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Writes li's name when nothing has been saved yet, or when the saved level's ID is lower:
    /// with a saved ID of 3, li with ID 5 replaces it and li with ID 2 does not. The saved value
    /// may be a name or a scene name, hence the second lookup. This only sets the value; persisting
    /// it is left to a later SaveManager.Save call.
    /// </summary>
    public static void SaveIfHighest(LevelInfo li)
    {
        string highest = (string)SaveManager.Instance.GetValue("highestfinishedLevel", null);
        if (highest == null)
        {
            SaveManager.Instance.SetValue("highestfinishedLevel", li.UniqueSHName);
        }
        else
        {
            LevelInfo info = GetLevelInfoByUniqueSHName(highest);
            if (info.ID==-1)
            {
                info = GetLevelInfoBySceneFileName(highest);
            }
            if (info.ID < li.ID)
            {
                SaveManager.Instance.SetValue("highestfinishedLevel", li.UniqueSHName);
            }
        }
    }

    /// <summary>
    /// Returns the first story level, in list order, whose ID is greater than the highest finished
    /// level's ID. With highest ID 4 that is usually index 5. With no saved value, or no later
    /// level, it returns Levels[1], so at least two story levels must be loaded.
    /// </summary>
    public static LevelInfo GetNewLevelInfo()
    {
        object highestFinishedLevel = SaveManager.Instance.GetValue("highestfinishedLevel", null);
        if (((string) highestFinishedLevel) == null)
        {
            return Levels[1];
        }
        else
        {
            LevelInfo levelInfo = GetLevelInfoByUniqueSHName(highestFinishedLevel as string);
            if (levelInfo.ID==-1)
            {
                levelInfo = GetLevelInfoBySceneFileName(highestFinishedLevel as string);
            }
            for (int i = 0; i < Levels.Count; i++)
            {	
                LevelInfo li = Levels[i];
                if (li.ID > levelInfo.ID)
                {
                    return li;
                }
            }
            return Levels[1];
        }
    }

    /// <summary>
    /// Starts one index after the current level. A current level that is not a story level gives
    /// index 0 + 1 = 1. Inside a challenge it skips intermissions, ignored levels and levels
    /// excluding that challenge. For example, from index 3 in challenge 2, with index 4 an
    /// intermission and index 5 excluding 2, it returns index 6. Running past the end wraps to
    /// Levels[0].
    /// </summary>
    public static LevelInfo GetNextLevelInfo()
    {
        int index = GetLevelIndexByID(CurrentLevelInfo.ID) + 1;
        if (GameplayModifiers.CurrentChallenge != null)
        {
            for (; index < Levels.Count &&
                   (Levels[index].IsIntermission ||
                    Levels[index].IgnoreInChallenges ||
                    Levels[index].ExcludeFromChallenges.Contains(GameplayModifiers.CurrentChallenge.ID))
                   ; index++)
            {
            }
        }
        LevelInfo li = Levels[0];
        if (index >= Levels.Count)
        {
            li = Levels[0];
        }
        else
        {
            li = Levels[0+index];
        }
        return li;
    }

    public static LevelInfo GetCurrentLevelInfo()
    {
        return CurrentLevelInfo;
    }

    /// <summary>
    /// Reloads the active scene by name and leaves CurrentLevelInfo unchanged.
    /// </summary>
    public static void RestartLevelInternal()
    {
        LoadLevel(Application.loadedLevelName);
    }

    /// <summary>
    /// Resets the per-level counters, disables TimeControl and sets the time scale to 0 before
    /// loading the next level.
    /// </summary>
    public static void LoadNextLevel(bool withFadeOut = true)
    {
        CurrentLevelPlayCount = 0;
        CurrentGameKills = 0;
        if (TimeControl.Instance != null)
            TimeControl.Instance.enabled = false;

        Time.timeScale = 0f;
        LoadNextLevelInternal();
    }

    /// <summary>
    /// Stops and stores the replay recording, counts another attempt and clears the UI text. It
    /// then plays the hotswitch camera effect reversed at four times speed and queues two delayed
    /// steps.
    /// </summary>
    public static void RestartLevel()
    {
        SHReplaysManager.Instance.StopRecording(true);
        CurrentLevelPlayCount++;
        CurrentGameKills = 0;
        SHGUI.current.TurnBackgroundOn(false);
        TextManager.THIS.Clear();
        TextManager.THIS.AllowTextDisplay = false;

        Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].TimeScale = 4.0f;
        Utilities.CameraEffects.CameraEffectsManager.Instance["HotswitchRealtime"].Play(Utilities.CameraEffects.PlayMode.Reversed);

        // Queued at 0.1 s, before the restart view at 0.4 s, so the hotswitch app is launched and
        // filling first.
        Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.Enqueue(delegate
            {
            AudioManager.Instance.PlayClip(AudioManager.AudioClips["NextLevelClick"], null, 0.2f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false);
            CyberspaceFlowControl.PrepareForAsciiOverlay();
            AppHotswitch app = SHGUI.current.LaunchAppByName("AppHotswitch") as AppHotswitch;
            PlayerActions.duration = 3.0f;
            app.IsFilling = true;
            }, 0.1f, true);

        // Shows the restart view, or launches the level named by LevelOnRestart when one is set.
        Assets.Scripts.Utilities.DelayedInvokeMarshal.Instance.Enqueue(delegate
            {
                if (string.IsNullOrEmpty(CurrentLevelInfo.LevelOnRestart))
                {
                    APPrestartlevel app = new APPrestartlevel();
                    app.overrideFadeInSpeed = float.MaxValue;
                    SHGUI.current.AddViewOnTop(app);
                }
                else
                {
                    SHGUI.current.AddViewOnTop(
                   new APPlaunchlevel(
                       GetLevelInfoBySceneFileName(CurrentLevelInfo.LevelOnRestart),string.Empty
                       ));
                }
            }, 0.4f, true);
    }

    public static void LevelResetPlaycount()
    {
        CurrentLevelPlayCount = 0;
    }

    /// <summary>
    /// Records the current level as "lastPlayedLevel" unless it is "SHMenu" or an intermission; in
    /// those cases it records l when given. It saves, resets per-level managers and marks
    /// PersistentData's CrossLevelData with the current scene name. CurrentLevelInfo must not be
    /// null.
    /// </summary>
    public static void PrepareForLoadingLevel(LevelInfo l = null)
    {
        if (CurrentLevelInfo.SceneFileName!="SHMenu" && !CurrentLevelInfo.IsIntermission)
        {
            SaveManager.Instance.SaveData["lastPlayedLevel"] = CurrentLevelInfo;
        }
        else if (l != null)
        {
            SaveManager.Instance.SaveData["lastPlayedLevel"] = l;
        }
        SaveManager.Instance.Save();

        CurrentGameKills = 0;
        TimeControl.TerminateAllTimeShifters();
        EnemyManager.ResetInstance();
        TutorialManager.CURRENT.ResetKnowledge();

        GameObject crossDataHolder = GameObject.Find("PersistentData") ?? new GameObject("PersistentData", typeof(CrossLevelData));
        crossDataHolder.GetComponent<CrossLevelData>().PrevoiusLevel = Application.loadedLevelName;

        // Keeps the holder alive through the scene change. OnLevelWasLoaded later finds a
        // CrossLevelData and destroys its object.
        DontDestroyOnLoad(crossDataHolder);      

    }

    /// <summary>
    /// Goes through StartAsyncLevelLoad, which calls SceneManager.LoadScene.
    /// </summary>
    public static void LoadLevel(string sceneName)
    {
        StartAsyncLevelLoad(sceneName);
    }

    /// <summary>
    /// Sets CurrentLevelInfo by ID without loading any scene.
    /// </summary>
    public static void LoadLevel(int id)
    {
        CurrentLevelInfo = GetLevelInfoByID(id);
    }

    /// <summary>
    /// Cleans up the loading objects, reloads the configuration (and, in the editor, the save
    /// data), then records progress. Outside challenges, loading the level with ID 5 passes the
    /// level with ID 4 to SaveIfHighest. A placeholder with ID -1 looks for ID -2 and finds
    /// nothing.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        CrossLevelData crossDataHolder = FindObjectOfType<CrossLevelData>();
        if (crossDataHolder != null)
        {
            Destroy(crossDataHolder.gameObject);
        }

        if (GameObject.Find("audio: LevelLoadingSecondSound") != null)
        {
            AudioManager.Instance.FadeoutAndDestroy(GameObject.Find("audio: LevelLoadingSecondSound"), 1f);
        }

        APPlaunchlevel.IsLoadingAlreadyInProgress = false;

        if (Application.isEditor)
        {
            SaveManager.Instance.Load();
        }
        ConfigurationManager.Instance.Load();

        LoadingLevelOperation = null;
        Scene scene = SceneManager.GetActiveScene();

        LevelInfo li = GetLevelInfoBySceneFileName(scene.name);
        if (li != null && GameplayModifiers.CurrentChallenge==null)
        {
            for (int i = 0; i < Levels.Count; i++)
            {
                LevelInfo info = Levels[i];
                if (info.ID == li.ID - 1)
                {
                    SaveIfHighest(info);
                    return;
                }

            }
        }

    }


    public static void GetPreviousLevel()
    {
    }

    /// <summary>
    /// Returns at once on the last story level. In a challenge it only updates that challenge's
    /// progress and saves it. Otherwise it raises the play count, updates "highestfinishedLevel"
    /// and sends analytics.
    /// </summary>
    public static void UnlockNextLevel()
    {
        int index = GetLevelIndexByID(CurrentLevelInfo.ID) + 1;
        string nextSceneName = string.Empty;
        if (index > Levels.Count - 1)
        {
            return;
        }
        if (GameplayModifiers.CurrentChallenge != null)
        {
            // Stays "nope" when the challenge has no progress yet. Its lookup then gives a
            // placeholder, and GetLevelIndexByID returns 0 for an unknown ID, so any next level
            // passes the check below.
            string prevLevel = "nope";

            if (GameplayModifiers.ChallengeProgressData.ContainsKey(GameplayModifiers.CurrentChallenge.ID))
            {
                prevLevel = GameplayModifiers.ChallengeProgressData[GameplayModifiers.CurrentChallenge.ID].HighestFinishedLevelName;
            }

            LevelInfo newLevel = GetNextLevelInfo();
            LevelInfo oldLevel = GetLevelInfoByUniqueSHName(prevLevel);

            int mayUnlock = GetLevelIndexByID(oldLevel.ID);

            if (newLevel.ID >= mayUnlock)
            {
                if (GameplayModifiers.ChallengeProgressData.ContainsKey(GameplayModifiers.CurrentChallenge.ID))
                {
                    GameplayModifiers.ChallengeProgressData[GameplayModifiers.CurrentChallenge.ID].HighestFinishedLevelName = CurrentLevelInfo.UniqueSHName;
                }
                else
                {
                    GameplayModifiers.ChallengeProgressData.Add(GameplayModifiers.CurrentChallenge.ID, new ChallengeProgressInfo(CurrentLevelInfo.UniqueSHName, false));
                }
            }
            //save it!
            SerializeCurrentChallengeInfo();

            return;
        }

        // Raises the counter stored under the scene name, suffix and "PlayCount", for example from
        // 2 to 3; a missing value counts as 0.
        SaveManager.Instance.SaveData[CurrentLevelInfo.SceneFileName + CurrentLevelInfo.GetAdditionalObjectOnLevel() + "PlayCount"] = (int)SaveManager.Instance.GetValue(CurrentLevelInfo.SceneFileName + CurrentLevelInfo.GetAdditionalObjectOnLevel() + "PlayCount", 0) + 1;


        nextSceneName = Levels[index].SceneFileName;
        
        int levelToCompare = index;
        int highest = 0;
        LevelInfo info = GetLevelInfoByUniqueSHName((string)SaveManager.Instance.GetValue("highestfinishedLevel",string.Empty));
        if (info != null)
        {
            highest = info.ID;
        }
        
        SaveManager.Instance.SetValue("WasPlayedBefore", true);
        // Compares the next level's index with the saved level's ID, which agree for story levels
        // loaded from XML. When it passes, the current level becomes the highest finished.
        if (levelToCompare >= highest)
        {
            SaveManager.Instance.SaveData["highestfinishedLevel"] = Levels[GetLevelIndexByID(CurrentLevelInfo.ID)].UniqueSHName;
        }
        SaveManager.Instance.Save();

        
        // Records the player's position, the angle between their facing and world forward, and the
        // game and real durations since Start. FinishedBefore is true when the next index is below
        // the highest saved ID.
        if (MainDebug.AnalyticsActive)
        {
            AnalProbe.CurrentPlaythrough.X = PlayerActions.CURRENT.transform.position.x;
            AnalProbe.CurrentPlaythrough.Y = PlayerActions.CURRENT.transform.position.y;
            AnalProbe.CurrentPlaythrough.Z = PlayerActions.CURRENT.transform.position.z;
            AnalProbe.CurrentPlaythrough.FacingRotation = Vector3.Angle(PlayerActions.CURRENT.transform.forward, Vector3.forward);
            AnalProbe.CurrentPlaythrough.AttemptGametime = Time.time - GameTimeStartTime;
            AnalProbe.CurrentPlaythrough.AttemptRealtime = Time.realtimeSinceStartup - RealTimeStartTime;
            AnalProbe.CurrentPlaythrough.AttemptSuccessful = true;
            AnalProbe.CurrentPlaythrough.FinishedBefore = (levelToCompare < highest);
            AnalProbe.PushProbeAsync(AnalProbe.CurrentPlaythrough);
        }
        
    }

    /// <summary>
    /// Like the non-challenge path of UnlockNextLevel, but it compares the current index and stores
    /// the current level, with no play count and no analytics.
    /// </summary>
    public static void UnlockCurrentLevel()
    {
        int index = GetLevelIndexByID(CurrentLevelInfo.ID) ;
        string nextSceneName = string.Empty;
        nextSceneName = Levels[index].SceneFileName;

        int highest = 0;
        LevelInfo info = GetLevelInfoByUniqueSHName((string)SaveManager.Instance.GetValue("highestfinishedLevel", string.Empty));
        if (info != null)
        {
            highest = info.ID;
        }

        SaveManager.Instance.SetValue("WasPlayedBefore", true);
        if (index >= highest)
        {
            SaveManager.Instance.SaveData["highestfinishedLevel"] = Levels[index].UniqueSHName;
        }
        SaveManager.Instance.Save();
    }

    /// <summary>
    /// Set by Open and cleared in OnLevelWasLoaded.
    /// </summary>
    public static AsyncOperation LoadingLevelOperation = null;

    /// <summary>
    /// Uses SceneManager.LoadScene, which swaps the scene at the end of the current frame rather
    /// than returning an AsyncOperation.
    /// </summary>
    public static void StartAsyncLevelLoad(string LevelName)
    {
        SceneManager.LoadScene(LevelName);
    }

    

    /// <summary>
    /// A coroutine that restores the time scale to 1 (LoadNextLevel sets it to 0) and starts an
    /// asynchronous load with scene activation allowed. It logs progress as a whole percent, so 0.9
    /// prints "90%", and yields the operation itself.
    /// </summary>
    public IEnumerator Open(string LevelName)
    {
        Time.timeScale = 1f;
        TimeControl.forcedTimeScale = 1f;
        LoadingLevelOperation = SceneManager.LoadSceneAsync(LevelName);
        while (true)
        {
            LoadingLevelOperation.allowSceneActivation = true;
            Debug.Log("Loading: " + (LoadingLevelOperation.progress * 100f).ToString("F0") + "%");
            yield return LoadingLevelOperation;
        }
    }
}
