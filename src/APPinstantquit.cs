using UnityEngine;

//quits the game as soon as it is shown

public class APPinstantquit : SHGUIview {

	public override void Update()
	{
		base.Update();
		Application.Quit();
		KillInstant();
	}
}
