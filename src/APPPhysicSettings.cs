/// <summary>
/// Settings page with one toggle, LockPhysicsFramerate, whose three change callbacks are empty, so
/// switching it runs no extra code here.
/// </summary>
public class APPPhysicSettings : APPSettings
{
	public APPPhysicSettings()
		: base("Physic Settings", "Physic")
	{
		AddBoolValue("LockPhysicsFramerate", Settings.Instance.LockPhysicsFramerate, LocalizationAccessHelperExtensions.T("APPPhysicsSettings.descriptionLabel.1"), LocalizationAccessHelperExtensions.T("APPPhysicsSettings.TitleLabel"), null, null, delegate
		{
		}, delegate
		{
		}, delegate
		{
		});
		PrepereButtons();
	}
}
