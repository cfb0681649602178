/// <summary>
/// Builds an audio settings screen with three volume values: master, ambient and sound effects.
/// Each runs from 0 to 1 in steps of 0.1, starts from the matching Settings.Instance field and is
/// labelled with localised strings. Both delegates handed to AddFloatValue for a value pass the
/// current Settings field to AudioManager.ChangeMixerVolume. The mixer names are "Master", "Music"
/// and "SFX", so the ambient value drives the "Music" mixer. PrepereButtons runs only after all
/// three values are added.
/// </summary>
internal class AppAudioSettings : APPSettings {
	public AppAudioSettings()
		: base("Audio Settings", "Audio") {
		string localisedText = LocalizationAccessHelperExtensions.T("AppAudioSettings.MasterVolume.01.MASTER_VOLUME");
		string localisedText2 = LocalizationAccessHelperExtensions.T("AppAudioSettings.AmbientVolume.02.AMBIENT_VOLUME");
		string localisedText3 = LocalizationAccessHelperExtensions.T("AppAudioSettings.SFXVolume.03.SOUND_EFFECTS_VOLUME");
		string localisedText4 = LocalizationAccessHelperExtensions.T("AppAudioSettings.MasterVolumeLabel.04.SOUND_VOLUME");
		string localisedText5 = LocalizationAccessHelperExtensions.T("AppAudioSettings.AmbientVolumeLabel.05.MUSIC_VOLUME");
		string localisedText6 = LocalizationAccessHelperExtensions.T("AppAudioSettings.SFXVolumeLabel.06.SFX__VOLUME");
		AddFloatValue("MasterVolume", Settings.Instance.MasterVolume, 0.1f, 0f, 1f, localisedText, localisedText4, null, null, delegate {
			VolumeChange("Master", Settings.Instance.MasterVolume);
		}, delegate {
			VolumeChange("Master", Settings.Instance.MasterVolume);
		});
		AddFloatValue("AmbientVolume", Settings.Instance.AmbientVolume, 0.1f, 0f, 1f, localisedText2, localisedText5, null, null, delegate {
			VolumeChange("Music", Settings.Instance.AmbientVolume);
		}, delegate {
			VolumeChange("Music", Settings.Instance.AmbientVolume);
		});
		AddFloatValue("SFXVolume", Settings.Instance.SFXVolume, 0.1f, 0f, 1f, localisedText3, localisedText6, null, null, delegate {
			VolumeChange("SFX", Settings.Instance.SFXVolume);
		}, delegate {
			VolumeChange("SFX", Settings.Instance.SFXVolume);
		});
		PrepereButtons();
	}

	public void VolumeChange(string name, float volume) {
		AudioManager.Instance.ChangeMixerVolume(name, volume);
	}
}
