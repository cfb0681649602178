/// <summary>
/// Relaunches the current level fast, clearing on-screen text and camera effects and fading
/// submaster audio back in.
/// </summary>
public class APPrestartlevel : APPlaunchlevel
{
	public APPrestartlevel():base(LevelSetup.GetCurrentLevelInfo(), string.Empty)
	{
		MainDebug.hideUI = BralarixPlayer.Current.cachedphotoMode;
		TextManager.THIS.Clear();

		Utilities.CameraEffects.CameraEffectsManager.Instance.ResetAll();
		
		SetFast();
		AudioManager.Instance.AudioFadeInSubmasterChannel();
	}
}
