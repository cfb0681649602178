/*
 * Maps the Fast/Best/Custom menu options to the named quality levels exposed by SHGame and applies
 * them. Names are matched as strings, so an option works only if a level with the same name
 * exists. Instance creates a single shared object on first access.
 */
using System;
using Assets.Scripts;
using UnityEngine;

public class SHQuality : MonoBehaviour
{
    public enum SHQualityOption
    {
        Fast,
        Best,
        Custom,
    }

    public SHQuality.SHQualityOption QualityOption;

    private static SHQuality instance = null;

    public static SHQuality Instance
    {
        get
        {
            if (ReferenceEquals(instance, null))
                instance = new SHQuality();
            return instance;
        }
    }

    /// <summary>
    /// Every available level whose Name equals the option name is applied and saved to Settings. If
    /// no name matches, only QualityOption changes.
    /// </summary>
    public void ChangeQuality(SHQuality.SHQualityOption qualityOption)
    {
        QualityOption = qualityOption;
        foreach (SHQualitySettings.QualityLevel qualitySetting in SHGame.Instance.QualitySettings.AvailableQualityLevels)
        {
            if (QualityOption.ToString() == qualitySetting.Name)
            {
                SHGame.Instance.QualitySettings.SetQualityLevel(qualitySetting.ID);
                Settings.Instance.SavedQualitySettings = qualitySetting.ID;
            }
        }
    }

    public void ChangeQuality(SHQualitySettings.QualityLevelID qualityOption)
    {
        // The option tracks the level only when their names match, otherwise QualityOption keeps
        // its old value.
        Array enums = Enum.GetValues(typeof(SHQualityOption));
        foreach (object enu in enums)
        {
            if (qualityOption.ToString() == enu.ToString())
            {
                QualityOption = (SHQualityOption)((int)enu);
            } 
        }

        // The level is applied even when no option matched, and unlike the other overload it is
        // not saved to Settings.
        SHGame.Instance.QualitySettings.SetQualityLevel(qualityOption);
    }

    public SHQualityOption GetQuality()
    {
        Array enums = Enum.GetValues(typeof(SHQualityOption));
        foreach (object enu in enums)
        {
            if (SHGame.Instance.QualityLevel.Name == enu.ToString())
            {
                return ((SHQualityOption)((int)enu));
            }
        }

        // This is the result when the current level's name matches no option.
        return SHQualityOption.Best;
    }
}
