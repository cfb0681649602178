/*
 * A lazily created singleton that holds game settings and persists them as JSON in
 * Application.persistentDataPath; its constructor loads the file or falls back to defaults.
 */
using UnityEngine;
using System.IO;

public class ConfigurationManager
{
    public const string fileName = "/config.json";
    public SHConfiguration Config;
    private static ConfigurationManager _configurationManager = null;
    public static ConfigurationManager Instance
    {
        get
        {
            if (ConfigurationManager._configurationManager == null)
            {
                ConfigurationManager._configurationManager = new ConfigurationManager();
            }

            return ConfigurationManager._configurationManager;
        }
    }

    public ConfigurationManager()
    {
        // With no config.json yet, the settings start at their defaults.
        if (!Load())
        {
            Config = new SHConfiguration();
        }
    }

    public virtual void Save()
    {
        // Serializes the whole Config and overwrites the file.
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(Config);
        System.IO.File.WriteAllText(Application.persistentDataPath + fileName, json, System.Text.Encoding.UTF8);
    }

    /// <summary>
    /// Returns false when the file is missing or deserializes to null, and the constructor's
    /// defaults then apply; malformed JSON throws from JsonConvert instead.
    /// </summary>
    public virtual bool Load()
    {
        if (!File.Exists(Application.persistentDataPath + fileName))
        {
            return false;
        }
        Config = Newtonsoft.Json.JsonConvert.DeserializeObject<SHConfiguration>(File.ReadAllText(Application.persistentDataPath + fileName));
        return Config != null;
    }

    /// <summary>
    /// These initial values are used when the file is missing, and for any field the file does not
    /// contain.
    /// </summary>
    public class SHConfiguration
    {
        public int fps_limit = 60;
        public float MusicVolume = 1.0f;
        public float SFXVolume = 1.0f;
        public int speedrun_timer = 0;    
    }
}
