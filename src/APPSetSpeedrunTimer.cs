/*
 * Sets speedrun_timer to 0 for None, 1 for RTime, 2 for VTime or 3 for Both, using the option
 * index directly, and saves on Enter.
 */
using Assets.Scripts;

public class APPSetSpeedrunTimer : APPMultipleOptionSelector
{
	public APPSetSpeedrunTimer()
	{
		description = "Speedrun timer:";
		options.Add("None");
		options.Add("RTime");
		options.Add("VTime");
		options.Add("Both");
		selected = ConfigurationManager.Instance.Config.speedrun_timer;
		InitializeMultipleSelector();
	}

	public override void OptionSelectedCallback(int option)
	{
		selected = (ConfigurationManager.Instance.Config.speedrun_timer = option);
		ConfigurationManager.Instance.Save();
	}
}
