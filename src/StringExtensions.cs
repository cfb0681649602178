/*
 * Lets any string key be localized as key.Localize() through the language manager.
 */
using UnityEngine;
using System;

public static class StringExtensions
{
    public static string Localize(this String key)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(key);
    }
}
