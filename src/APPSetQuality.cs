/*
 * Lists the available quality levels by name, preselects the current level's index, and on Enter
 * applies the level at the chosen index by its ID.
 */
using Assets.Scripts;

public class APPSetQuality : APPMultipleOptionSelector
{
	public APPSetQuality()
	{
		description = "Video Quality:";
		SHQualitySettings.QualityLevel[] availableQualityLevels = SHGame.Instance.QualitySettings.AvailableQualityLevels;
		SHQualitySettings.QualityLevel[] array = availableQualityLevels;
		foreach (SHQualitySettings.QualityLevel qualityLevel in array)
		{
			options.Add(qualityLevel.Name);
		}
		// The current level's Index is used as a position in the available list.
		selected = SHGame.Instance.QualityLevel.Index;
		InitializeMultipleSelector();
	}

	public override void OptionSelectedCallback(int option)
	{
		SHGame.Instance.QualitySettings.SetQualityLevel(SHGame.Instance.QualitySettings.GetQualityLevel(option).ID);
	}
}
