// Stand-in for the SmartLocalization plug-in: texts of the current language, read from Resources/Localization/<language code>.txt.
// The file holds one "key=value" line per text; "\n" in a value stands for a line break. A key no file holds gives null.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

		static LanguageManager instance;
		readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LanguageManager();
					instance.Load("en-US");
				}
				return instance;
			}
		}

		public static bool HasInstance
		{
			get { return instance != null; }
		}

		public void ChangeLanguage(string languageCode)
		{
			Load(languageCode);
			if (OnChangeLanguage != null)
			{
				OnChangeLanguage(this);
			}
		}

		public string GetTextValue(string key)
		{
			string text;
			return texts.TryGetValue(key, out text) ? text : null;
		}

		void Load(string languageCode)
		{
			texts.Clear();
			var file = Resources.Load("Localization/" + languageCode) as TextAsset;
			if (file == null)
			{
				return;
			}
			foreach (string line in file.text.Split('\n'))
			{
				int separator = line.IndexOf('=');
				if (separator > 0)
				{
					texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
				}
			}
		}
	}
}
