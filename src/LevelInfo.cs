/*
 * Holds one level's settings and saves its best times and endless-mode kill records in
 * SaveManager.Instance.SaveData as JSON strings, keyed by SceneFileName or UniqueSHName plus a
 * fixed suffix. LoadLevelTime and LoadLevelKillInfo put what they read into LevelTime and
 * endlessInfo.EndlessKillInfo, and the Save methods write those same fields back. So a record is
 * loaded or assigned, edited, then saved. EndlessInfo decides whether an endless level is locked
 * from saved story, total-kill and per-level kill-count values, following prerequisite levels
 * through their own lock state.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class LevelInfo {
    /// <summary>
    /// A struct, so assigning it copies the floats, but challengesTime is still one dictionary
    /// shared by every copy.
    /// </summary>
    public struct TimeInfo {
        public float gameTime;
        public float realTime;
        public float hotswitchTime;
        public float modTime;
        public Dictionary<int, float> challengesTime;
    }
    public bool IsIntermission = false;
    public bool IgnoreInChallenges = false;
    public bool IsTalking = false;
    public string SceneFileName = string.Empty;
    public string UniqueSHName = string.Empty;
    public string RawName = string.Empty;
    public List<int> ExcludeFromChallenges = new List<int>();
    public string[] Tags;
    public int Secrets = 0;
    public string interapp = string.Empty;
    public string AdditionalComponent = string.Empty;
    public int ID = -1;
    public string LevelOnRestart = string.Empty;
    public string FlowControl = string.Empty;
    public string LevelMusic = string.Empty;
    /// <summary>
    /// A negative par means no par is set; ChecIfRedTime and HaveLevelTime both depend on that.
    /// </summary>
    public float gameTimePar = -1f;
    public float hotswitchTimePar = -1f;
    public float modTimePar = -1f;
    public float realTimePar = -1;
    public Dictionary<int, float> ChallengesTimesPars = new Dictionary<int, float>();
    public TimeInfo LevelTime;

    public EndlessInfo endlessInfo;
    public EndlessControl.EndlessMode Mode;
    public bool IsRealTimed;

    /// <summary>
    /// SaveLevelTime sets this flag and LoadLevelTime clears it; the copy constructor carries it
    /// over.
    /// </summary>
    private bool timeChanged = true;
    private bool killsChanged = true;

    string sceneFileNameEndlessKillCount = null;
    /// <summary>
    /// Built once on first read and then kept, so later changes to SceneFileName don't change the
    /// key; "Level1" gives "Level1endlessKillCount".
    /// </summary>
    public string SceneFileNameEndlessKillCount {
        get { if (sceneFileNameEndlessKillCount == null) { sceneFileNameEndlessKillCount = SceneFileName + "endlessKillCount"; } return sceneFileNameEndlessKillCount; }
    }
    /// <summary>
    /// True when no par is set, or when a recorded gameTime beats par: par 30 with saved 25 gives
    /// true, while saved 30 or 0 gives false. Calling it reloads LevelTime, replacing any unsaved
    /// changes.
    /// </summary>
    public bool ChecIfRedTime() {
        if (gameTimePar < 0) {
            return true;
        }
        float currentTime = LoadLevelTime().gameTime;
        if (currentTime > 0 && gameTimePar > currentTime) {
            return true;
        }
        return false;
    }
    public LevelInfo() {

    }
    /// <summary>
    /// Tags is cloned and must not be null on the source; ExcludeFromChallenges,
    /// ChallengesTimesPars, endlessInfo and LevelTime's dictionary are shared with the source, not
    /// copied.
    /// </summary>
    public LevelInfo(LevelInfo currentLevelInfo) {
        SceneFileName = currentLevelInfo.SceneFileName;
        UniqueSHName = currentLevelInfo.UniqueSHName;
        IsIntermission = currentLevelInfo.IsIntermission;
        IgnoreInChallenges = currentLevelInfo.IgnoreInChallenges;
        ExcludeFromChallenges = currentLevelInfo.ExcludeFromChallenges;
        IsTalking = currentLevelInfo.IsTalking;
        interapp = currentLevelInfo.interapp;
        Tags = (string[])currentLevelInfo.Tags.Clone();
        AdditionalComponent = currentLevelInfo.AdditionalComponent;
        ID = currentLevelInfo.ID;
        LevelOnRestart = currentLevelInfo.LevelOnRestart;
        FlowControl = currentLevelInfo.FlowControl;
        LevelMusic = currentLevelInfo.LevelMusic;
        gameTimePar = currentLevelInfo.gameTimePar;
        hotswitchTimePar = currentLevelInfo.hotswitchTimePar;
        modTimePar = currentLevelInfo.modTimePar;
        realTimePar = currentLevelInfo.realTimePar;
        ChallengesTimesPars = currentLevelInfo.ChallengesTimesPars;
        LevelTime = currentLevelInfo.LevelTime;
        endlessInfo = currentLevelInfo.endlessInfo;
        timeChanged = currentLevelInfo.timeChanged;
        killsChanged = currentLevelInfo.killsChanged;
        Mode = currentLevelInfo.Mode;
        IsRealTimed = currentLevelInfo.IsRealTimed;
    }
    public string GetAdditionalObjectOnLevel() {
        return AdditionalComponent + FlowControl;
    }
    /// <summary>
    /// Counts a level as timed if any par or recorded time is positive; realTimePar and realTime
    /// are not checked.
    /// </summary>
    public bool HaveLevelTime() {
        return gameTimePar > 0 || hotswitchTimePar > 0 || modTimePar > 0 || LevelTime.gameTime > 0 || LevelTime.hotswitchTime > 0 || LevelTime.modTime > 0;
    }
    public void SaveLevelTime() {
        string parsedJson = JsonConvert.SerializeObject(LevelTime);
        SaveManager.Instance.SaveData[SceneFileName + "levelTime"] = parsedJson;
        timeChanged = true;
    }
    public TimeInfo LoadLevelTime() {
        // GetValue returns the given null when the key is absent, and that selects the
        // fresh-record branch.
        object SavedTime = SaveManager.Instance.GetValue(SceneFileName + "levelTime", null);
        if (SavedTime != null) {
            string timeData = SavedTime as string;
            TimeInfo timeInfo = JsonConvert.DeserializeObject<TimeInfo>(timeData);
            LevelTime = timeInfo;
            timeChanged = false;
            return LevelTime;
        }
        // With nothing saved, LevelTime is reset to zero times and an empty challengesTime
        // dictionary, so callers can add entries without a null check.
        timeChanged = false;
        LevelTime = new TimeInfo() {
            challengesTime = new Dictionary<int, float>()
        };
        return LevelTime;
    }
    public void SaveLevelKillInfo() {
        // endlessInfo must already be set, and this record is keyed by UniqueSHName, not
        // SceneFileName as level times are.
        string parsedJson = JsonConvert.SerializeObject(endlessInfo.EndlessKillInfo);
        SaveManager.Instance.SaveData[UniqueSHName + "levelKills"] = parsedJson;
    }
    public EndlessInfo.KillInfo LoadLevelKillInfo() {
        object SavedTime = SaveManager.Instance.GetValue(UniqueSHName + "levelKills", null);
        if (SavedTime != null) {
            string timeData = SavedTime as string;
            EndlessInfo.KillInfo killInfo = JsonConvert.DeserializeObject<EndlessInfo.KillInfo>(timeData);
            endlessInfo.EndlessKillInfo = killInfo;
            killsChanged = false;
            return endlessInfo.EndlessKillInfo;
        }
        // With nothing saved, a fresh KillInfo is cached and returned, so edits to the returned
        // KillInfo are seen by SaveLevelKillInfo.
        endlessInfo.EndlessKillInfo = new EndlessInfo.KillInfo();
        killsChanged = false;
        return endlessInfo.EndlessKillInfo;
    }
	/// <summary>
	/// Secret flags are numbered from 1, so Secrets = 3 reads "&lt;scene&gt;1unlocked" through
	/// "&lt;scene&gt;3unlocked"; each stored value must be a bool for the cast to work.
	/// </summary>
	public int SecretsFound() {
		int secretsUnlocked = 0;
		for (int i = 0; i < Secrets; i++) {
			if ((bool)SaveManager.Instance.GetValue(SceneFileName + (i + 1).ToString() + "unlocked", false)) {
				secretsUnlocked++;
			}
		}
		return secretsUnlocked;
	}
}
public class EndlessInfo {
    public class KillInfo {
        public int normalBest;
        public int hotswitchBest;
        public int modBest;
        /// <summary>
        /// Lower is better, so starting at float.MaxValue lets any finished run count as a new
        /// best.
        /// </summary>
        public float raceToKillBestTime = float.MaxValue;
    }
    /// <summary>
    /// Recomputed on every read from current save data, with no caching.
    /// </summary>
    public bool isLocked { get { return CheckIfLocked(); } }
    public bool isPossibleToUnlock { get { return PossibleToUnlock(); } }
    public int index = 0;
    public int killsRequired = 0;
    public int killsOnLevelRequired = 0;
    public LevelInfo requirePrevLevel = null;
    public LevelInfo requiredLevelScore = null;
    public string requiredLevelName = null;
    public int endlessScore = 0;
    public bool storyFinishedRequired = false;
	
    public KillInfo EndlessKillInfo;

    /// <summary>
    /// Any unmet condition locks the level: with killsRequired 100 and saved totalKills 80, it
    /// stays locked. Zero or null requirements are skipped.
    /// </summary>
    private bool CheckIfLocked() {
        if (storyFinishedRequired) {
            if (!(bool)SaveManager.Instance.GetValue("storyFinished", false))
                return true;
        }
        if (killsRequired > 0) {
            if (killsRequired > (int)SaveManager.Instance.GetValue("totalKills", 0))
                return true;
        }

        if (requirePrevLevel != null) {
            // Recurses up the chain of prerequisite levels, whose endlessInfo must be set.
            if (requirePrevLevel.endlessInfo.isLocked)
                return true;
        }

        if (requiredLevelScore != null) {
            // Compares against the kill count saved under the required level's
            // SceneFileNameEndlessKillCount key.
            if (killsOnLevelRequired > (int)SaveManager.Instance.GetValue(requiredLevelScore.SceneFileNameEndlessKillCount, 0))
                return true;
        }
        return false;
    }
    /// <summary>
    /// Checks only whether the prerequisite levels are themselves unlocked, not this level's own
    /// kill or story needs; a prerequisite with no endlessInfo does not block it.
    /// </summary>
    bool PossibleToUnlock() {
        if (requirePrevLevel != null)
            if (requirePrevLevel.endlessInfo != null)
                if (requirePrevLevel.endlessInfo.isLocked)
                    return false;
        if (requiredLevelScore != null)
            if (requiredLevelScore.endlessInfo != null)
                if (requiredLevelScore.endlessInfo.isLocked)
                    return false;
        return true;
    }
}
