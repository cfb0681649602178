global using LocalizationManager = SUPERHOT.Localization.LocalizationManager;
using SmartLocalization;

namespace SUPERHOT.Localization
{
    /// <summary>
    /// The game's access to its texts: hands each key on to the language files of the language that
    /// the settings hold. A key with no entry comes back as it is.
    /// </summary>
    public class LocalizationManager
    {
        private static LocalizationManager instance;

        private string appliedLanguage;

        public static LocalizationManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LocalizationManager();
                }
                return instance;
            }
        }

        public string GetLocalized(string key)
        {
            bool found = false;
            return GetLocalized(key, ref found);
        }

        public string GetLocalized(string key, ref bool found)
        {
            ApplyLanguage();
            string text = LanguageManager.Instance.GetTextValue(key);
            found = text != null;
            return found ? text : key;
        }

        /// <summary>
        /// Follows the settings, so a language set from the command line or the settings page is
        /// the one read.
        /// </summary>
        private void ApplyLanguage()
        {
            string code = LocalizationLanguageSelector.GetLanguageCode();
            if (code != appliedLanguage)
            {
                LanguageManager.Instance.ChangeLanguage(code);
                appliedLanguage = code;
            }
        }
    }
}
