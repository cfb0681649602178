using System.Collections.Generic;
using System.Runtime.Serialization;
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Newtonsoft.Json;

//manages creating, loading and saving game save file (super.hot).

public class SaveManager {

    public delegate void OnLoadAsyncDelegate();

    //all possible data values in save file:

    public const String LastPlayedLevel = "lastPlayedLevel"; //which level player is currently at during story mode
    public const String HighestFinishedLevel = "highestfinishedLevel";  //index of last beaten level
    public const String WasPlayedBefore = "WasPlayedBefore";    //was game played before?
    public const String TotalKills = "totalKills";  //total kills counter
    public const String NewModifier = "newModifierUnlocked";    //was a new modifier unlocked?
    public const String StoryModeFinished = "storyFinished";    //is story mode beaten?
    public const String PersonalBestPrefix = "personalBest";    //prefix for personal best
    public const String ThrownOutOfSystem = "forcedQuit";   //did user exit the game outside of the game?
    public const String InvertMouse = "invertMouse";    //is aiming inverted?
    public const String AttractBlackBg = "attractBlackBg";  //is atract screen background black?
    public const String LastInputDevice = "lastInputDevice";    //last input device used
    public const String DisplayBetaEnding = "displayBetaEnding";    //was the beta ending already displayed?
    public const String AchievementStats = "achievementStats";  //statistics related to achievements
    public const String AchievementInfo = "achievementInfo";    //data of achievements
    public const String MenuStartInterpolator = "menuStartInterpolator";
    public const String EndlessKillCount = "endlessKillCount";  //highest killcount in endless
    public const String AppUnlocked = "unlocked";   //is an app unlocked in main menu?
    public const String RepleyUploaded = "repleyUploaded";  //are replays uploaded for leaderboards in story mode?
    private const String saveFileName = "/super.hot";
    public const String HallOfFame = "hallOfFame";  //are advanced levels unlocked?
    public const String TheyAreYourTools = "theyAreYourTools";
    public const String Subway = "subway";
    public const String HotswitchReady = "hotswitchReady";
    public const String LevelTime = "levelTime";    //completion times of each level
    public const String LevelKills = "levelKills";  //highest killcounts in each level
    public const String Settings = "settings";  //settings (sound, gfx etc)
    public const String UnlockedFolderTags = "tags";
    public const String ChallengeProgressInfo = "challengeProgressInfo";
    public const String UnlockEverything = "unlockEverything";  //has the hidden unlock in options menu in MAIN MENU been used?
    public const String AllHackingRead = "allHackingRead";
    public const String TreeDudeBestScore = "treeDudeBestScore";
    public const String Halloween = "halloween";


    /// <summary>
    /// Missing key gives an empty list. The stored value is the JSON text of a List&lt;int&gt;,
    /// because the save wrapper keeps no list type.
    /// </summary>
    public List<int> GetTags () {
        List<int> tagList = new List<int> ();
        object value = GetValue (UnlockedFolderTags, null);
        if (value != null) {
            string tagListJSON = value as string;
            tagList = JsonConvert.DeserializeObject<List<int>> (tagListJSON);
        }

        return tagList;
    }

    /// <summary>
    /// Adds a tag only once; a tag already in the list is left as is. This changes SaveData in
    /// memory only, and the file changes only on the next Save.
    /// </summary>
    public void AddUnlockedFolderTag (int tag) {

        List<int> unlockedTags = null;
        object value = GetValue (UnlockedFolderTags, null);

        if (value != null) {
            string unlockedTagsJSON = value as string;
            unlockedTags = JsonConvert.DeserializeObject<List<int>> (unlockedTagsJSON);
        }

        if (unlockedTags != null) {
            for (int i = 0; i < unlockedTags.Count; i++) {
                if (unlockedTags[i] == tag) { return; } //already unlocked
            }
            unlockedTags.Add (tag);
            string unlockedTagsMod = JsonConvert.SerializeObject (unlockedTags);
            SetValue (UnlockedFolderTags, unlockedTagsMod);
        } else {
            // First unlock: no tag list has been stored yet.
            List<int> newTagList = new List<int> ();
            newTagList.Add (tag);
            string newTagsJSON = JsonConvert.SerializeObject (newTagList);
            SetValue (UnlockedFolderTags, newTagsJSON);
        }
    }


    //additional "wrapper" for dictionary, makes storing dictionary<string,object> saving work
    protected class DictionaryTypesWrapper {
        public Dictionary<String, Boolean> booleanDictionary = new Dictionary<String, Boolean>();
        public Dictionary<String, Int32> intDictionary = new Dictionary<String, Int32>();
        public Dictionary<String, float> floatDictionary = new Dictionary<String, float>();
        public Dictionary<String, String> stringDictionary = new Dictionary<String, String>();
        public Dictionary<String, LevelInfo> levelInfoDictionary = new Dictionary<String, LevelInfo>();

        public DictionaryTypesWrapper() { }

        //creates a wrapper from dictionary
        public DictionaryTypesWrapper(Dictionary<String, object> source) {
            foreach (var keyPair in source) {
                object value = source[keyPair.Key];

                if (value is Boolean) {
                    this.booleanDictionary.Add(keyPair.Key, (Boolean)value);
                    continue;
                }

                if (value is Int32) {
                    this.intDictionary.Add(keyPair.Key, (Int32)value);
                    continue;
                }

                if (value is float) {
                    this.floatDictionary.Add(keyPair.Key, (float)value);
                    continue;
                }

                if (value is String) {
                    this.stringDictionary.Add(keyPair.Key, (String)value);
                    continue;
                }

                if (value is LevelInfo) {
                    this.levelInfoDictionary.Add(keyPair.Key, (LevelInfo)value);
                    continue;
                }
            }
        }

        //converts wrapper to dictionary
        public void ToObjectDictionary(Dictionary<String, object> dest) {
            // Clears first, so in-memory keys that are absent from the file are lost. Keys coming
            // from one source dictionary are unique across the typed dictionaries. A file with the
            // same key in two of them makes Add throw, which Load handles as a broken save.
            dest.Clear();

            foreach (var keyPair in this.booleanDictionary) {
                dest.Add(keyPair.Key, this.booleanDictionary[keyPair.Key]);
            }

            foreach (var keyPair in this.intDictionary) {
                dest.Add(keyPair.Key, this.intDictionary[keyPair.Key]);
            }

            foreach (var keyPair in this.floatDictionary) {
                dest.Add(keyPair.Key, this.floatDictionary[keyPair.Key]);
            }

            foreach (var keyPair in this.stringDictionary) {
                dest.Add(keyPair.Key, this.stringDictionary[keyPair.Key]);
            }

            foreach (var keyPair in this.levelInfoDictionary) {
                dest.Add(keyPair.Key, this.levelInfoDictionary[keyPair.Key]);
            }
        }
    }

    //the save file only holds a single string, so no other type may be bound while reading it
    private sealed class StringOnlyBinder : SerializationBinder {
        /// <summary>
        /// Any record that needs a type lookup fails here, which sends Load into its catch path.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName) {
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

    //Called when asynchorous save loading is started
    protected OnLoadAsyncDelegate OnLoadAsync;  //called when save is loading asynchronously

    //Callback for save recreation, called when new empty save file is made
    public Action OnRecreate;

    public delegate void OnRecreateStorageDelegate();

    public OnRecreateStorageDelegate OnRecreateStorage; //called when save needs to be recreated


    //save data dictionary accessible from everywhere
    public Dictionary<string, object> SaveData = new Dictionary<string, object>();

    //store instance of save manager
    private static SaveManager _saveManager = null;
    /// <summary>
    /// Created on first access with an empty SaveData; nothing is read from disk until Load runs.
    /// </summary>
    public static SaveManager Instance {
        get {
            if (_saveManager == null) { _saveManager = new SaveManager(); }
            return _saveManager;
        }
    }

    /// <summary>
    /// Saves to file
    /// </summary>
    public virtual void Save() {
        AchievementSerializer.Instance.Save();

        //wrap current save data into wrapper
        var saveDataWrapper = new DictionaryTypesWrapper(this.SaveData);
        //serialize wrapper
        var saveDataSerialized = JsonConvert.SerializeObject(saveDataWrapper);

        //create or open a save file
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates an existing file, so a write that fails partway leaves a file that
        // the next Load treats as broken.
        using (FileStream saveFile = File.Create(Application.persistentDataPath + saveFileName)) {
            // The file holds a single serialized string: the JSON of the typed wrapper.
            bf.Serialize(saveFile, saveDataSerialized);
        }
    }

    /// <summary>
    /// With no file, SaveData is left as it is. On any failure the file is moved aside and a new
    /// one is written from the current SaveData.
    /// </summary>
    public virtual void Load() {
        //find or create a file
        if (File.Exists(Application.persistentDataPath + saveFileName)) {

            try {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new StringOnlyBinder();

                Debug.Log("Before opening save file");
                using (FileStream saveFile = File.Open(Application.persistentDataPath + saveFileName, FileMode.Open)) {
                    Debug.Log("Opening");

                    //deserialize wrapper from file
                    var dataWrapperJson = bf.Deserialize(saveFile).ToString();
                    Debug.Log("Deserializing");

                    // A JSON body of "null" gives a null wrapper; the next call then throws and is
                    // handled like any other corruption.
                    var dataWrapper = JsonConvert.DeserializeObject<DictionaryTypesWrapper>(dataWrapperJson);

                    Debug.Log("Converting to object dictionary");

                    //convert wrapper to dictionary
                    dataWrapper.ToObjectDictionary(this.SaveData);
                    Debug.Log("Save loaded!");
                }

            } catch (Exception e) {
                Debug.Log(e);
                // Only one broken copy is kept. The old copy is deleted first because File.Move
                // throws when the destination exists.
                string brokenSavePath = Application.persistentDataPath + "/super-broken.hot";
                if (File.Exists(brokenSavePath)) {
                    File.Delete(brokenSavePath);
                }
                File.Move(Application.persistentDataPath + saveFileName, brokenSavePath);
                // If ToObjectDictionary had already cleared SaveData before throwing, this writes
                // that partial data.
                Save();
            }
        }
    }


    /// <summary>
    /// Loads save file by invoking OnLoadAsync.
    /// </summary>
    /// <param name="onLoadAsyncDelegate">On load asynchronous.</param>
    public virtual void LoadAsync(OnLoadAsyncDelegate onLoadAsyncDelegate) {
        // Runs synchronously; the callback runs on the caller's thread after Load returns,
        // including after a broken-save recovery.
        Load();
        onLoadAsyncDelegate();      //loading always happens on System that does not require asynchronous loading so its synced by default
    }

    /// <summary>
    /// Resets the save file copmletely by deleting it.
    /// </summary>
    public virtual void ResetSave() {
        // Only the file goes; SaveData in memory keeps its values, so a later Save writes them
        // back. File.Delete does not throw when the file is absent.
        File.Delete(Application.persistentDataPath + saveFileName);
    }

    /// <summary>
    /// Recreates save file in blank state
    /// </summary>
    /// <param name="onRecreate">On recreate.</param>
    public virtual void RecreateStorage(Action onRecreate) {
        // this saverwrapper cannot do anything here so we will not call onRecreate
    }

    //some shortcuts methods of setvalue getvalue to make savedata access easier
    public void SetValue(string key, object value) {
        // Adds or overwrites. Only bool, int, float, string and LevelInfo values survive Save.
        this.SaveData[key] = value;
    }

    /// <summary>
    /// Returns the stored object uncast; callers must cast to the type they stored.
    /// </summary>
    public object GetValue(string key, object defaultValue = null) {
        return this.SaveData.ContainsKey(key) ? this.SaveData[key] : defaultValue;
    }

    //resets story mode
    public void ResetStory() {
        // Clears story progress and unlocked tags, then writes at once. Settings, kill counts,
        // personal bests and achievement data stay.
        this.SaveData.Remove(LastPlayedLevel);
        this.SaveData.Remove(HighestFinishedLevel);
        this.SaveData.Remove(WasPlayedBefore);
        this.SaveData.Remove(StoryModeFinished);
        this.SaveData.Remove(UnlockedFolderTags);
        this.Save();
    }
}
