/*
 * Runs a timed splash that takes one entry from a queue every SHSpeed seconds, once the view has
 * fully faded in and startDelay has run out. Entries starting with % show a full SUPER or HOT
 * overlay word with sound. Entries starting with $ play the sound and show the ASCII art named by
 * the rest of the string, and plain entries appear as centred temporary text. A click or Enter
 * starts looping loading sounds and kills the view; a click after five ticks also sets CLICKED,
 * which turns remaining $ entries into full overlays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class APPsplash : SHGUIview {
	/// <summary>
	/// Consumed from the front; the first character picks the kind and the second, s or h, the
	/// word.
	/// </summary>
	List<string> textQueue;
	int counter;
	SHGUIview instructions;
	SHGUIview frame;
	/// <summary>
	/// Counts down from the first frame, so a tick due during the fade or start delay fires as soon
	/// as the delay ends.
	/// </summary>
	float waiter = 1;
	float startDelay = 3;
	public float SHSpeed = 2;
	bool CLICKED;
	bool ticker;
	/// <summary>
	/// Four plain words, thirteen $ art entries, then 1400 alternating %s/%h and 100000 more %
	/// entries, about 101,400 ticks, over 56 hours at 2 s each.
	/// </summary>
	public APPsplash(){
		textQueue = new List<string>();
		textQueue.Add("super");
		textQueue.Add("hot");
		textQueue.Add("SUPER");
		textQueue.Add("HOT");
		textQueue.Add("$hotsmall-5");
		textQueue.Add("$supersmall-5");
		textQueue.Add("$hotsmall-5");
		textQueue.Add("$supersmall-5");
		textQueue.Add("$hotsmall-7");
		textQueue.Add("$supersmall-7");		
		textQueue.Add("$hotsmall-11");
		textQueue.Add("$supersmall-9");
		textQueue.Add("$hotsmall-13");
		textQueue.Add("$supersmall-9");
		textQueue.Add("$hotsmall-13");
		textQueue.Add("$supersmall-9");
		textQueue.Add("$hotsmall-13");
		for (int i=0;i<100;i++){
			
			textQueue.Add("%s");
			textQueue.Add("%h");
			textQueue.Add("%s");
			textQueue.Add("%h");
			textQueue.Add("%s");
			textQueue.Add("%h");
			textQueue.Add("%s");
			textQueue.Add("%h");
			textQueue.Add("%s");
			textQueue.Add("%h");
			textQueue.Add("%s");
			textQueue.Add("%h");
			textQueue.Add("%s");
			textQueue.Add("%h");
		}
		for (int i=0;i<50000;i++){
			textQueue.Add("%supersmall");
			textQueue.Add("%hotsmall");
		}

		allowCursorDraw = false;
	}
	public void SetNoDelayAtStart(){
		startDelay = 0;
	}
	public override void Update ()
	{
		waiter -= Time.unscaledDeltaTime;
		TextManager.THIS.Active = true;
		base.Update ();
		if (fade < 0.999f) {
			return;
		}
		startDelay -= Time.unscaledDeltaTime;
		if (startDelay > 0) {
			return;
		}
		if (waiter < 0){
			if (instructions != null){
				instructions.PunchIn(0.75f);
			}
			// counter is checked before the increment below, so the subtitle appears on the third
			// tick.
			if (counter == 2) {
				TextManager.SetSubtitle(LocalizationManager.Instance.GetLocalized("CONNECT_TO_HOST_INPUT"),true, true);
			}
			// Resetting rather than adding drops any overshoot; temp texts then live 80% of this,
			// 1.6 s at the default.
			waiter = SHSpeed;
			if (textQueue.Count > 0) {
				if (textQueue[0][0] == '%') {
					if (textQueue[0][1] == 's') {
						fullSUPER();
					} else {
						fullHOT();	
					}
				} else if (textQueue[0][0] == '$') {
					if (!CLICKED) {
						if (textQueue[0][1] == 's') {
							audioSUPER();
						} else if (textQueue[0][1] == 'h') {
							audioHOT();
						}
						// Substring(1) strips the $ to get the art name, e.g. hotsmall-5.
						AddTempText(SHGUI.current.GetASCIIartByName(textQueue[0].Substring(1)),waiter*0.8f);
					} else {
						if (textQueue[0][1] == 's') {
							fullSUPER();
						} else if (textQueue[0][1] == 'h') {
							fullHOT();
						}
					}
				} else {
					AddTempText(textQueue[0],waiter*0.8f);
				}
				textQueue.RemoveAt(0);
				
			}
			counter++;
		}
	}
	/// <summary>
	/// Overlay with empty text so only the clip plays; the SUPER methods also fade terminal_loop,
	/// the HOT ones don't.
	/// </summary>
	public void audioSUPER(){
		List<OverlayWord> overlayWords = new List<OverlayWord>();
		AudioClip clip = AudioManager.AudioClips["Sounds/Source/super2"];
		AudioManager.Instance.FindObjectAndFade("terminal_loop",0,0.1f,true);
		overlayWords.Add (new OverlayWord(string.Empty).SetAnimationType(TextOverlayAnimationTypes.NoEffect,1).SetFont(TextOverlayFonts.RobotoThin).SetAudio(clip).SetSizeScale(0.8f).SetColor(Color.white).SetBlackFading(false));
		TextManager.Display(overlayWords.ToArray());

	}

	public void audioHOT(){
		List<OverlayWord> overlayWords = new List<OverlayWord>();
		AudioClip clip = AudioManager.AudioClips["Sounds/Source/hot2"];
		overlayWords.Add (new OverlayWord(string.Empty).SetAnimationType(TextOverlayAnimationTypes.NoEffect,1).SetFont(TextOverlayFonts.RobotoBold).SetAudio(clip).SetSizeScale(0.8f).SetColor(Color.white).SetBlackFading(false));
		TextManager.Display(overlayWords.ToArray());
	}

	public void fullSUPER(){
		List<OverlayWord> overlayWords = new List<OverlayWord>();
		AudioClip clip = AudioManager.AudioClips["Sounds/Source/super2"];
		AudioManager.Instance.FindObjectAndFade("terminal_loop",0,0.1f,true);
		overlayWords.Add (new OverlayWord("SUPER").SetAnimationType(TextOverlayAnimationTypes.NoEffect,2f).SetFont(TextOverlayFonts.RobotoThin).SetAudio(clip).SetSizeScale(0.8f).SetColor(Color.white).SetBlackFading(false));
		TextManager.Display(overlayWords.ToArray());
	}
	
	public void fullHOT(){
		List<OverlayWord> overlayWords = new List<OverlayWord>();
		AudioClip clip = AudioManager.AudioClips["Sounds/Source/hot2"];
		overlayWords.Add (new OverlayWord("HOT").SetAnimationType(TextOverlayAnimationTypes.NoEffect,2f).SetFont(TextOverlayFonts.RobotoBold).SetAudio(clip).SetSizeScale(0.8f).SetColor(Color.white).SetBlackFading(false));
		TextManager.Display(overlayWords.ToArray());
	}
	void AddTempText(string t, float removeAfter){
		var tempview = new SHGUItempview(removeAfter);
		var textv = new SHGUItext(t,1,1,'w',false);
		tempview.AddSubView(textv);
		// Centres the text block on screen, shifted 2 cells up and left.
		tempview.x = SHGUI.current.resolutionX/2-textv.GetLineLength()/2-2;
		tempview.y = SHGUI.current.resolutionY/2-textv.CountLines()/2-2;
		textv.PunchIn(0.9f);
		AddSubView(tempview);	
	}
	public override void ReactToInputKeyboard (SHGUIinput key)
	{
		// Clears overlay text, starts the two looping loading clips and kills the view.
		if (key == SHGUIinput.enter) {
			TextManager.THIS.Clear();
			var loadingSource = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Terminal_LoadingC"],null,AudioManager.LoadingSoundVolume,AudioManager.Instance.mixerInterfaceLoading, 128,true,false,true);
			var loadingSource2 = AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberDevil"],null,0.4f,AudioManager.Instance.mixerInterfaceLoading, 128,true,false,true);
			Kill ();
		}
		
		if (fadingOut) {
			return;
		}
	
	}

	public override void ReactToInputMouse (int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (fadingOut) {
			return;
		}
		// CLICKED needs five ticks, but any click outside fadingOut starts the loading clips and
		// kills the view.
		if (clicked && counter >= 5) {
			CLICKED = true;
		}
		if (clicked) {
			var loadingSource = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Sounds/Source/R_Terminal_LoadingC"],null,AudioManager.LoadingSoundVolume,AudioManager.Instance.mixerInterfaceLoading, 128,true,false,true);
			var loadingSource2 = AudioManager.Instance.PlayClip(AudioManager.AudioClips["CyberDevil"],null,0.4f,AudioManager.Instance.mixerInterfaceLoading, 128,true,false,true);
			Kill();
			TextManager.THIS.Clear();
		}
	}
}
