/*
 * The constructor queues the whole sequence up front through NewPhase, giving each phase
 * OnStart/OnEnd callbacks and an EndAfter duration. Text phases marked clickthrough also get an
 * EndCondition on the shared clickedThisPhase flag, which each text phase clears when it starts
 * and which Enter, ReactToInputMouse and a direct left-button check in Update all set. The
 * recorded frames are loaded once, and every blink or final showing wraps them in a fresh looping
 * player stored in tease.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows text phases with brief blinks of a recording of a pyramid,
/// then shows the recording under "THIS IS YOUR GOAL" and starts the next level.
/// </summary>
public class APPthisisyourgoal : SHGUIanimationtimeline {

	SfxrSynth bang;
	SHGUIview piPyraView;
	APPplayrecordedtext tease;
	bool clickedThisPhase;

	/// <summary>
	/// Read once from the first player so later players replay the same frames without loading by
	/// name again.
	/// </summary>
	List<TextFrame> recordedFrames;

	static System.Action brx;

	public APPthisisyourgoal(){

		tease = new APPplayrecordedtext ("PiPiramidaTease");
		recordedFrames = tease.GetRecordedFrames ();


		// Sound for the final reveal, at master volume 3 with five cached mutations of amount
		// 0.005.
		bang = new SfxrSynth ();
		bang.parameters.SetSettingsString ("3,.5,,.2204,.5532,.3907,.3,.0501,,,,,,,,,,,,,,,,,,1,,,,,,");
		bang.parameters.masterVolume = 3;
		bang.CacheMutations (5, 0.005f);
		
		NewPhase ().EndAfter (0.5f);

		AddTextPhase (4, "DO I HAVE YOUR FULL ATETNTION?");

		NewPhase ().EndAfter (.5f);

		AddTextPhase (2, "LOOK CLOSELY");
		BlinkPiramidaPhase ();			

		NewPhase ().EndAfter (.75f);

		AddTextPhase (3, "IT'S IMPORTANT FOR YOU");
		AddTextPhase (2, "CLICK TO SEE IT AGAIN", true);
		BlinkPiramidaPhase ();
	

		AddTextPhase (3, "THIS SHOULD BURN INTO YOUR MIND. CLICK", true);

		BlinkPiramidaPhase ();
		

		AddTextPhase (3, "A SIMPLE SHAPE. FOR A SIMPLE MIND. CLICK", true);
		BlinkPiramidaPhase ();

		AddTextPhase (2, "YOU WILL SEE IT INSIDE THE SIMULATION. REMEMBER. CLICK", true);
		BlinkPiramidaPhase ();

		AddTextPhase (2, "IT'S AN IMPORTANT PART OF YOUR MISSION. CLICK", true);
		BlinkPiramidaPhase ();

		AddTextPhase (2, "YOU'RE ON OUR MISSION NOW");

		NewPhase ().EndAfter (0.5f);

		NewPhase ().OnStart (delegate {

			bang.Play ();
			// The final showing fades at 0.5 rather than the blinks' 10 and stays up through the
			// low caption until the next phase kills it.
			tease = new APPplayrecordedtext (recordedFrames);
			tease.overrideFadeInSpeed = 0.5f;
			tease.overrideFadeOutSpeed = 0.5f;
			tease.loop = true;
			AddSubView (tease);
		}).EndAfter (3);

		AddTextPhaseLow (4, " THIS IS  YOUR GOAL");

		NewPhase ().OnStart (delegate {										
			tease.Kill ();
		}).EndAfter (1.5f);

		AddTextPhase (3, "YOUR FINAL TEST BEGINS NOW");

		NewPhase ().OnStart (delegate {
			// Hands off to the next level by adding it on top.
			SHGUI.current.AddViewOnTop (new APPnextlevel (""));
		}).EndAfter (0.5f);

	}

	void BlinkPiramidaPhase(){
		// Fade speeds of 10 and a 0.4 duration make the recording flash briefly; OnEnd kills the
		// player this phase created.
		NewPhase ().OnStart (delegate {
			tease = new APPplayrecordedtext (recordedFrames);
			tease.overrideFadeInSpeed = 10f;
			tease.overrideFadeOutSpeed = 10f;
			tease.loop = true;
			AddSubView (tease);
		}).OnEnd(delegate {											
			tease.Kill ();
		}).EndAfter (0.4f);
	}

	string GetTriangleString(int height){
		System.Text.StringBuilder builder = new System.Text.StringBuilder ();
		int loc_width = 1;
		int trueWidth = 1+height*2;
		for (int j = 0; j < height; j++) {
			int offset = -(trueWidth/2);
			for (int x = offset+loc_width/2; x < trueWidth; x++) {
				if (x < loc_width && x > 0) {
					builder.Append ('█');
				} else {
					builder.Append (' ');
				}
			}
			builder.Append ('\n');
			loc_width += 2;
		}
		return builder.ToString ();
	}

	void AddTextPhase(float time, string content, bool clickthrough = false){
		SHGUIview view = new SHGUIview ();
		// Centered by half the text length, one row above the middle; the view is built once here
		// and only added when the phase starts.
		view.x = SHGUI.current.resolutionX/2 - content.Length/2;
		view.y = SHGUI.current.resolutionY/2 - 1;
		view.AddSubView (new SHGUItext (content));

		var phase = NewPhase ().OnStart (delegate {
			clickedThisPhase = false;
			AddSubView (view);
		}).OnEnd (delegate {
			view.Kill ();
		}).EndAfter (time);

		if (clickthrough) {
			// The condition consumes the flag, so one click ends at most one phase.
			phase.EndCondition (delegate {
				if (clickedThisPhase) {
					clickedThisPhase = false;
					return true;
				}
				return false;
			}).EndInstantly ();
		}
	}

	void AddTextPhaseLow(float time, string content, bool clickthrough = false){
		SHGUIview view = new SHGUIview ();
		view.x = SHGUI.current.resolutionX/2 - content.Length/2;
		// Same as AddTextPhase except the caption sits on fixed row 17 instead of near the middle.
		view.y = 17;
		view.AddSubView (new SHGUItext (content));

		var phase = NewPhase ().OnStart (delegate {
			clickedThisPhase = false;
			AddSubView (view);
		}).OnEnd (delegate {
			view.Kill ();
		}).EndAfter (time);

		if (clickthrough) {
			phase.EndCondition (delegate {
				if (clickedThisPhase) {
					clickedThisPhase = false;
					return true;
				}
				return false;
			}).EndInstantly ();
		}
	}

	public override void Update ()
	{
		base.Update ();

		// The left button is read directly as well as through ReactToInputMouse; setting the flag
		// twice in a frame changes nothing.
		if (Input.GetMouseButtonDown (0)) {
			clickedThisPhase = true;
		}
	}

	public override void Redraw (int offx, int offy)
	{
		base.Redraw (offx,offy);		
	}

	public override void ReactToInputKeyboard (SHGUIinput key){
		if (fadingOut) {
			return;
		}
		// Enter counts as a click, but input is ignored once fading out.
		if (key == SHGUIinput.enter) {
			clickedThisPhase = true;
		}
	}

	public override void ReactToInputMouse (int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (fadingOut) {
			return;
		}
		if (clicked) {
			clickedThisPhase = true;
		}
	}
}
