/*
 * Frame rate picker that maps the chosen option to a value in limits, writes it to the config's
 * fps_limit and saves on Enter.
 */
using System.Collections.Generic;
using Assets.Scripts;

public class APPSetFramecap : APPMultipleOptionSelector
{
	/// <summary>
	/// Indices match the options list; 0 stands for Unlimited.
	/// </summary>
	private List<int> limits = new List<int> { 30, 60, 144, 0 };

	public APPSetFramecap()
	{
		description = "Frame rate limiter:";
		options.Add("30fps");
		options.Add("60fps");
		options.Add("144fps");
		options.Add("Unlimited");
		if (limits.Contains(ConfigurationManager.Instance.Config.fps_limit))
		{
			selected = limits.IndexOf(ConfigurationManager.Instance.Config.fps_limit);
		}
		else
		{
			// A configured value not in the list gets its own fifth option; for example 75 adds
			// "75fps" at index 4.
			options.Add(ConfigurationManager.Instance.Config.fps_limit + "fps");
			limits.Add(ConfigurationManager.Instance.Config.fps_limit);
			selected = 4;
		}
		InitializeMultipleSelector();
	}

	public override void OptionSelectedCallback(int option)
	{
		ConfigurationManager.Instance.Config.fps_limit = limits[option];
		ConfigurationManager.Instance.Save();
	}
}
