/// <summary>
/// Once its fade-in passes 0.99 and it isn't fading out, it tells the SHGUI root to kill all views,
/// instantly if flagged, then kills itself instantly.
/// </summary>
public class APPkill : SHGUIview
{
	private bool isInstant;

	public APPkill()
	{
		base.dontDrawViewsBelow = false;
	}

	public APPkill(bool isInstant)
	{
		this.isInstant = isInstant;
		base.dontDrawViewsBelow = false;
		base.overrideFadeInSpeed = float.MaxValue;
	}

	public override void Update()
	{
		if (base.fade > 0.99f && !base.fadingOut)
		{
			if (isInstant)
			{
				SHGUI.current.KillAllInstant();
			}
			else
			{
				SHGUI.current.KillAll();
			}
			KillInstant();
		}
		base.Update();
	}
}
