/*
 * Maps each supported language to a short culture code and a full language code, and the culture
 * code back to the language. The chosen language lives in Settings. LanguageToUse caches it so
 * that Update can spot a change made elsewhere, and it then switches the localization language,
 * saves and reloads the menu scene.
 */
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class LocalizationLanguageSelector : MonoBehaviour
{
    public class LanguageRecord
    {
        public string CultureCode { get; set; }
        public string LanguageCode { get; set; }
    }

    public static LocalizationLanguageSelector.AvailableLanguage LanguageToUse;

    public enum AvailableLanguage
    {
        ENG, 
        POL, 
        FRA, 
        DEU,
        RUS,
        PRT,
        ITA,
        CZE,
        HUN,
        SPA,
        SVK,
        JPN
    };

    /// <summary>
    /// Keyed by language; GetCultureCode and GetLanguageCode look up Settings' current language
    /// here.
    /// </summary>
    static Dictionary<AvailableLanguage, LanguageRecord> _cultureCode = new Dictionary<AvailableLanguage, LanguageRecord>
        {
            {AvailableLanguage.ENG, new LanguageRecord { CultureCode = "EN", LanguageCode = "en-US"}},
            {AvailableLanguage.POL, new LanguageRecord { CultureCode = "PL", LanguageCode = "pl-PL"}},
            {AvailableLanguage.FRA, new LanguageRecord { CultureCode = "FR", LanguageCode = "fr-FR"}},
            {AvailableLanguage.DEU, new LanguageRecord { CultureCode = "DE", LanguageCode = "de-DE"}},
            {AvailableLanguage.RUS, new LanguageRecord { CultureCode = "RU", LanguageCode = "ru-RU"}},
            {AvailableLanguage.PRT, new LanguageRecord { CultureCode = "PT", LanguageCode = "pt-BR"}},
            {AvailableLanguage.ITA, new LanguageRecord { CultureCode = "IT", LanguageCode = "it-IT"}},
            {AvailableLanguage.CZE, new LanguageRecord { CultureCode = "CZ", LanguageCode = "cs-CZ"}},
            {AvailableLanguage.HUN, new LanguageRecord { CultureCode = "HU", LanguageCode = "hu-HU"}},
            {AvailableLanguage.SPA, new LanguageRecord { CultureCode = "SP", LanguageCode = "es-ES"}},
            {AvailableLanguage.SVK, new LanguageRecord { CultureCode = "SK", LanguageCode = "sk-SK"}},
            {AvailableLanguage.JPN, new LanguageRecord { CultureCode = "JP", LanguageCode = "ja-JP"}}
        };

    /// <summary>
    /// The reverse of _cultureCode's culture codes; the lookup is case-sensitive.
    /// </summary>
    static Dictionary<string, AvailableLanguage> culturecodeToLangEnum = new Dictionary<string, AvailableLanguage>
        {
            { "EN", AvailableLanguage.ENG},
            { "PL", AvailableLanguage.POL},
            { "FR", AvailableLanguage.FRA},
            { "DE", AvailableLanguage.DEU},
            { "RU", AvailableLanguage.RUS},
            { "PT", AvailableLanguage.PRT},
            { "IT", AvailableLanguage.ITA},
            { "CZ", AvailableLanguage.CZE},
            { "HU", AvailableLanguage.HUN},
            { "SP", AvailableLanguage.SPA},
            { "SK", AvailableLanguage.SVK},
            { "JP", AvailableLanguage.JPN}
        };

    public static AvailableLanguage convertCultureCodeToEnum(string cc)
    {
        // A code missing from the table throws KeyNotFoundException from the dictionary indexer.
        return culturecodeToLangEnum[cc];
    }

    /// <summary>
    /// Compares culture codes without regard to case; "de" selects DEU. If no code matches, nothing
    /// changes.
    /// </summary>
    public static void CommandLineLanguage(string cultureCode)
    {
        foreach (KeyValuePair<AvailableLanguage, LanguageRecord> p in _cultureCode) {
            if (p.Value.CultureCode.ToLower() == cultureCode.ToLower()) {
                // Writes the same language to LanguageToUse and to Settings, so Update sees no
                // difference from this call and does not reload the scene.
                LanguageToUse = p.Key;
                Settings.Instance.CurrentLanguage = p.Key;
                Settings.Instance.TempLanguage = p.Key;
                Settings.Instance.SaveSettigs();
                break;
            }
        }
    }

    public static string GetCultureCode()
    {
        return _cultureCode[Settings.Instance.CurrentLanguage].CultureCode;
    }

    public static string GetLanguageCode()
    {
        return _cultureCode[Settings.Instance.CurrentLanguage].LanguageCode;
    }

	void Start ()
    {
        // Caches the saved language at startup so that Update reacts only to later changes.
        LanguageToUse = Settings.Instance.CurrentLanguage;
    }

    void Update ()
    {
        if (LanguageToUse != Settings.Instance.CurrentLanguage)
        {
            LanguageToUse = Settings.Instance.CurrentLanguage;
            // The localization manager takes the full language code, for example "pl-PL", not the
            // culture code.
            LanguageManager.Instance.ChangeLanguage(_cultureCode[LanguageToUse].LanguageCode);

            Settings.Instance.SaveSettigs();
            // Reloads the menu scene so that it is shown in the new language.
            SceneManager.LoadScene("SHMenu");
        }
    }
}
