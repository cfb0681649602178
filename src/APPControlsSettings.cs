/*
 * Builds the controls page of the game settings from localized labels and descriptions. It adds
 * three entries: a language choice, a sensitivity float and an invert-Y toggle. The toggle's three
 * callbacks all write the current Settings.Instance.Invert value to the save key "invertMouse".
 * PrepereButtons runs only after all entries exist.
 */
using System;

internal class APPControlsSettings : APPSettings
{
	private string sensitivityDescriptionLocalized;

	private string invertDescriptionLocalized;

	private string languageDescription;

	public APPControlsSettings() : base("Game Settings", "Controls")
	{
		string name = "APPControlsSettings.sensitivityLabel.03.SENSITIVITY".T();
		string name2 = "APPControlsSettings.invertLabel.04.INVERT_CFG".T();
		string name3 = "APPControlsSettings.languagetLabel.01.LANGUAGE".T();
		this.sensitivityDescriptionLocalized = "APPControlsSettings.sensitivityDescription.01.MOUSE__GAMEPAD_SENSITIVITY".T();
		this.invertDescriptionLocalized = "APPControlsSettings.invertDescription.02.INVERT_Y_AXIS".T();
		this.languageDescription = "APPControlsSettings.03.CHOOSE_GAME_LANGUAGE".T();
		// Syncs the stored language with the detected culture before the enum entry is added, so
		// the entry starts on that language.
		Settings.Instance.CurrentLanguage = LocalizationLanguageSelector.convertCultureCodeToEnum(LocalizationLanguageSelector.GetCultureCode());
		// Keeps the NONE member of AvailableLanguage out of the selectable values.
		string[] excludedValues = new string[] { "NONE" };
		this.AddEnumValue<LocalizationLanguageSelector.AvailableLanguage>("TempLanguage", Settings.Instance.CurrentLanguage, this.languageDescription, name3, null, null, null, null, excludedValues);
		this.AddFloatValue("Sensitivity", Settings.Instance.Sensitivity, 0.1f, 0.25f, 2f, this.sensitivityDescriptionLocalized, name, null, null, null, null);
		
		// Both callbacks are identical: they persist whatever Invert currently holds rather than a
		// fixed on or off value.
		var onvalue = new Action(() => {
			SaveManager.Instance.SetValue("invertMouse", Settings.Instance.Invert);
		});
		
		var offvalue = new Action(() => {
			SaveManager.Instance.SetValue("invertMouse", Settings.Instance.Invert);
		});
		
		this.AddBoolValue("Invert", Settings.Instance.Invert, "FolderStructure.settings.item.INVERT_Y_AXIS".T(), name2, null, null, onvalue, offvalue,
			() => {
				SaveManager.Instance.SetValue("invertMouse", Settings.Instance.Invert);
				
			});
		this.PrepereButtons();
	}
}
