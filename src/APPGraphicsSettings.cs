/*
 * Builds the graphics options page from Settings.Instance: gamma, vsync, a quality preset, a
 * shadow level and two effect toggles. The preset and the detailed options are linked in both
 * directions. Choosing a preset other than Custom pushes its values into the shadow and effect
 * buttons through ChangePreset. Changing any detailed option sets the preset to Custom through
 * OnButtonPresetChange. PrepereButtons runs last, after every value has been added.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;
using Utilities.CameraEffects;

internal class APPGraphicsSettings : APPSettings
{
	private SHGUIEnumButton<SHQuality.SHQualityOption> presetButton;

	private SHGUIEnumButton<SHQualitySettings.QualityLevelID> qualityOption;

	/// <summary>
	/// The toggles a preset overwrites: ChangePreset turns them all on for Best and all off for any
	/// other preset that is not Custom.
	/// </summary>
	private List<SHGUIBoolButton> presetOptions;

	public APPGraphicsSettings()
		: base("Graphics Settings", "Graphics")
	{
		presetOptions = new List<SHGUIBoolButton>();
		// Both delegates play the "MenuImageIn" camera effect, one forward and one reversed.
		AddFloatValue("Gamma", Settings.Instance.Gamma, 0.1f, 0.8f, 1.2f, LocalizationAccessHelperExtensions.T("APPGraphicsSettings.gammaDescription.01.DEPENDING_ON_THE_SCREEN_THE_GAME"), LocalizationAccessHelperExtensions.T("APPGraphicsSettings.gammaDescriptionLabel.07.GAMMA"), delegate
		{
			CameraEffectsManager.Instance["MenuImageIn"].Play();
		}, delegate
		{
			CameraEffectsManager.Instance["MenuImageIn"].Play(Utilities.CameraEffects.PlayMode.Reversed);
		});
		// All three vsync callbacks read the stored flag instead of relying on which callback
		// fired: 1 syncs to every refresh and 0 turns sync off.
		System.Action onChangeToFalse = delegate
		{
			QualitySettings.vSyncCount = (Settings.Instance.Vsync ? 1 : 0);
		};
		System.Action onChangeToTrue = delegate
		{
			QualitySettings.vSyncCount = (Settings.Instance.Vsync ? 1 : 0);
		};
		AddBoolValue("Vsync", Settings.Instance.Vsync, LocalizationAccessHelperExtensions.T("APPGraphicsSettings.vsyncDescription.06.VERTICAL_SYNC"), LocalizationAccessHelperExtensions.T("APPGraphicsSettings.vsyncDescriptionLabel.12.VSYNC"), null, null, onChangeToTrue, onChangeToFalse, delegate
		{
			QualitySettings.vSyncCount = (Settings.Instance.Vsync ? 1 : 0);
		});
		// Either preset callback applies the chosen quality first, then ChangePreset copies it
		// into the dependent options.
		presetButton = AddEnumValue("QualitySettings", Settings.Instance.QualitySettings, LocalizationAccessHelperExtensions.T("APPGraphicsSettings.qualityPresetDescription.05.QUALITY_PRESETS"), LocalizationAccessHelperExtensions.T("APPGraphicsSettings.qualityPresetDescriptionLabel.11.PRESET"), null, null, delegate
		{
			SHQuality.Instance.ChangeQuality(Settings.Instance.QualitySettings);
			ChangePreset();
		}, delegate
		{
			SHQuality.Instance.ChangeQuality(Settings.Instance.QualitySettings);
			ChangePreset();
		}, "Custom");
		// Divider row between the preset and the options it controls.
		AddButtonView(new SHGUIcommanderbutton("------------│--------", 'w', null).SetListLink(this).SetData(string.Empty));
		// Changing the shadow level applies it, asks for a restart and moves the preset to Custom.
		qualityOption = AddEnumValue("SavedQualitySettings", Settings.Instance.SavedQualitySettings, LocalizationAccessHelperExtensions.T("APPGraphicsSettings.qualityDescription.04.DYNAMIC_SHADOW_QUALITY_N_THIS"), LocalizationAccessHelperExtensions.T("APPGraphicsSettings.qualityDescriptionLabel.10.SHADOWS"), null, null, delegate
		{
			SHQuality.Instance.ChangeQuality(Settings.Instance.SavedQualitySettings);
			shouldRestart = true;
			OnButtonPresetChange();
		}, delegate
		{
			SHQuality.Instance.ChangeQuality(Settings.Instance.SavedQualitySettings);
			shouldRestart = true;
			OnButtonPresetChange();
		}, "Undefined", "XboxOne");
		presetOptions.Add(AddBoolValue("AAEffect", Settings.Instance.AAEffect, LocalizationAccessHelperExtensions.T("APPGraphicsSettings.aaDescription.02.ANTIALIASING_FXAA1"), LocalizationAccessHelperExtensions.T("APPGraphicsSettings.aaDescriptionLabel.08.ANTIALIASING"), null, null, OnButtonPresetChange, OnButtonPresetChange, OnButtonPresetChange));
		presetOptions.Add(AddBoolValue("ChromaticAberrationEffect", Settings.Instance.ChromaticAberrationEffect, LocalizationAccessHelperExtensions.T("APPGraphicsSettings.chromAberrDescription.03.CHROMATIC_ABERRATION"), LocalizationAccessHelperExtensions.T("APPGraphicsSettings.chromAberrDescriptionLabel.09.CHROMAABERR"), null, null, OnButtonPresetChange, OnButtonPresetChange, OnButtonPresetChange));
		// Passing onLoad makes opening the page sync the toggles without rewriting the saved
		// shadow level or asking for a restart.
		ChangePreset(true);
		PrepereButtons();
	}

	public void OnButtonPresetChange()
	{
		Settings.Instance.QualitySettings = SHQuality.SHQualityOption.Custom;
		SHQuality.Instance.ChangeQuality(SHQuality.SHQualityOption.Custom);
		// Called after the store, so the preset button reads Custom.
		presetButton.Value();
	}

	public void ChangePreset(bool onLoad = false)
	{
		// With Custom selected, the detailed options are left as they are.
		if (Settings.Instance.QualitySettings != SHQuality.SHQualityOption.Custom)
		{
			foreach (SHGUIBoolButton presetOption in presetOptions)
			{
				presetOption.SetValue(Settings.Instance.QualitySettings == SHQuality.SHQualityOption.Best);
			}
			if (!onLoad)
			{
				// Best maps the shadow level to XboxOne and any other preset maps it to Undefined.
				Settings.Instance.SavedQualitySettings = ((Settings.Instance.QualitySettings != SHQuality.SHQualityOption.Best) ? SHQualitySettings.QualityLevelID.Undefined : SHQualitySettings.QualityLevelID.XboxOne);
				shouldRestart = true;
			}
			// The shadow level is applied even on load, so the live quality matches the saved one.
			SHQuality.Instance.ChangeQuality(Settings.Instance.SavedQualitySettings);
			qualityOption.Value();
		}
	}
}
