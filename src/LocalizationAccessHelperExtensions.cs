/*
 * String extensions that use the string as a key into the localization manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;

public static class LocalizationAccessHelperExtensions
{
    public static String T(this String s) { return LocalizationManager.Instance.GetLocalized(s); }
    /// <summary>
    /// Splits on ":::" and keeps empty entries.
    /// </summary>
    public static List<string> ListT(this String s) { return s.T().Split(new string[] { ":::" }, StringSplitOptions.None).ToList(); }
}
