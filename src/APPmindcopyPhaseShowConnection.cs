/*
 * A phase-driven sequence that starts at phase 0 and kills itself, without its children, once it
 * moves past the ShowConnectionSlowPulse phase.
 */
using UnityEngine;
public class APPmindcopyPhaseShowConnection : APPmindcopy {

	private int endPhase;

	public APPmindcopyPhaseShowConnection () {
		Initer ();
	}

	public APPmindcopyPhaseShowConnection ( float duration) {
		Initer ();
		phases[GetPhaseIndexByName("ShowConnectionSlowPulse")].SetDuration(duration);
	}

	void Initer () {
		phase = 0;
		endPhase = GetPhaseIndexByName("ShowConnectionSlowPulse");
		SkipToPhase = GetPhaseIndexByName("ShowConnectionSlowPulse");
		overrideFadeInSpeed = 2;
		overrideFadeOutSpeed = 0.001f;
		
	}
	
	public override void Update () {

		// The early return keeps base.Update from running after the kill.
		if(phase > endPhase) {
			KillWithoutChildren();
			return;
		}

		base.Update();
	}
}
