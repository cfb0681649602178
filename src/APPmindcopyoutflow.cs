/*
 * Runs the inherited phases from phase 0 and calls Kill once past LastPhase; base.Update still
 * runs in that same call.
 */
using UnityEngine;
public class APPmindcopyoutflow : APPmindcopy {

	private int endPhase;
	
	public APPmindcopyoutflow () {
		phase = 0;
		endPhase = GetPhaseIndexByName("LastPhase");
		SkipToPhase = GetPhaseIndexByName("BeforeOutflow");
		overrideFadeInSpeed = 0.3f;
		overrideFadeOutSpeed = 0.3f;
	
	}

	public override void Update () {
		if(phase > endPhase) {
			Kill();

		}
		base.Update();
	}
}
