using System.Reflection;
using Assets.Scripts;
using Newtonsoft.Json;

/// <summary>
/// The player's settings. The settings pages bind the public fields by name and write them through
/// reflection; SaveSettigs keeps them in the save under SaveManager.Settings.
/// </summary>
public class Settings
{
    /// <summary>
    /// Set before a reload so that the menu opens the settings folder again.
    /// </summary>
    public static bool GoToSettings = false;

    private static Settings instance;

    public static Settings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Settings();
            }
            return instance;
        }
    }

    public LocalizationLanguageSelector.AvailableLanguage CurrentLanguage = LocalizationLanguageSelector.AvailableLanguage.ENG;
    /// <summary>
    /// The language picked on the settings page; it becomes CurrentLanguage once applied.
    /// </summary>
    public LocalizationLanguageSelector.AvailableLanguage TempLanguage = LocalizationLanguageSelector.AvailableLanguage.ENG;
    public float Sensitivity = 1f;
    public bool Invert = false;
    public float MasterVolume = 1f;
    public float AmbientVolume = 1f;
    public float SFXVolume = 1f;
    public float Gamma = 1f;
    public bool Vsync = true;
    public SHQuality.SHQualityOption QualitySettings = SHQuality.SHQualityOption.Best;
    public SHQualitySettings.QualityLevelID SavedQualitySettings = SHQualitySettings.QualityLevelID.High;
    public bool AAEffect = true;
    public bool ChromaticAberrationEffect = true;
    public bool LockPhysicsFramerate = false;

    public void LoadSettings()
    {
        string saved = SaveManager.Instance.GetValue(SaveManager.Settings) as string;
        if (!string.IsNullOrEmpty(saved))
        {
            JsonConvert.PopulateObject(saved, this);
        }
        TempLanguage = CurrentLanguage;
        SHGame.Instance.QualitySettings.SetQualityLevel(SavedQualitySettings);
    }

    public void SaveSettigs()
    {
        SaveManager.Instance.SetValue(SaveManager.Settings, JsonConvert.SerializeObject(this));
        SaveManager.Instance.Save();
    }

    /// <summary>
    /// True when every setting equals the one in the snapshot.
    /// </summary>
    public bool Compare(Settings snapshot)
    {
        if (snapshot == null)
        {
            return false;
        }
        foreach (FieldInfo field in typeof(Settings).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!Equals(field.GetValue(this), field.GetValue(snapshot)))
            {
                return false;
            }
        }
        return true;
    }

    public void Clone(ref Settings snapshot)
    {
        snapshot = (Settings)MemberwiseClone();
    }

    public void RevertChanges(Settings snapshot)
    {
        foreach (FieldInfo field in typeof(Settings).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            field.SetValue(this, field.GetValue(snapshot));
        }
    }
}
