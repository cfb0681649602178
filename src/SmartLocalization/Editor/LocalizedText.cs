/*
 * Keeps a UI Text showing the localized string for localizedKey. On Start it subscribes to the
 * language manager's change event and fills the text once, so every later language switch rewrites
 * the text; on destroy it unsubscribes.
 */
using UnityEngine;
using SmartLocalization.Editor;

namespace SmartLocalization.Editor
{
    [RequireComponent(typeof(UnityEngine.UI.Text))]
    public class LocalizedText : MonoBehaviour

    {
        private UnityEngine.UI.Text textObject;

        public string localizedKey = "INSERT_KEY_HERE";

        // Use this for initialization
        private void Start()
        {
            textObject = GetComponent<UnityEngine.UI.Text>();

            // Add ChangeLanguage event
            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;

            // Localize first run.
            OnChangeLanguage(languageManager);
        }

        private void OnDestroy()
        {
            // Clear ChangeLanguage event.
            if (LanguageManager.HasInstance)
            {
                // Removing the handler stops the manager's event from keeping a reference to this
                // destroyed component and calling into it.
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        private void OnChangeLanguage(LanguageManager languageManager)
        {
            // Update the text.
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
