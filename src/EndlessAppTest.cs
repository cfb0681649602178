/*
 * Shows the endless-mode summary inside an animation timeline put on top, with quitting and
 * skipping off. The first phase ends at once. The second adds the summary and ends once the
 * summary is fading out.
 */
using UnityEngine;

public class EndlessAppTest : ConsoleScriptBase
{
	private void Start()
	{
		Utilities.CameraEffects.CameraEffectsManager.Instance["BlackMenuIn"].Play();
		SHGUIanimationtimeline shguianimationtimeline = new SHGUIanimationtimeline();
		SHGUI.current.AddViewOnTop(shguianimationtimeline);
		shguianimationtimeline.allowQuitting = false;
		shguianimationtimeline.allowSkipping = false;
		shguianimationtimeline.NewPhase().OnStart(delegate
		{
		}).EndInstantly();
		APPendlesssummary sum = new APPendlesssummary();
		shguianimationtimeline.NewPhase().OnStart(delegate
		{
			shguianimationtimeline.AddSubView(sum);
		}).EndCondition(() => sum.fadingOut);
	}
}
