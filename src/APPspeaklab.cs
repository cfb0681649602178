/*
 * Draws a pulsing, mirrored band of spaces edged with glitch characters behind a vertical stack of
 * prompter, chat and choice views, and drives ambient audio from how wide the band grows. The Add
 * methods put each view into both centeringContainter and views. Update lays the views out, widens
 * each row to fit them, smooths and eases the widths, and sets sound levels. Punch runs when views
 * are added and on prompter or chat text callbacks; it bumps generalPunchUp and volumeHistory[0],
 * which Update shifts outward from row 12 as a ripple that Redraw paints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class APPspeaklab : SHGUIview {
	public List<SHGUIview> views;
	public SHGUIview centeringContainter;
	/// <summary>
	/// One entry per screen row, sized to resolutionY; currentWidths is the drawn half-width of
	/// each row and targetWidths its smoothed goal.
	/// </summary>
	public List<float> currentWidths;
	public List<float> targetWidths;
	/// <summary>
	/// Punch amounts by age: index 0 takes new punches, and Update inserts a 0 at the front every
	/// 0.024 s, keeping at most 12, so index k is both age and distance in rows from row 12.
	/// </summary>
	public List<float> volumeHistory;
	float generalPunchUp;
	float volumeHistoryWaiter;
	/// <summary>
	/// Divisor of the per-frame easing toward targetWidths: 1 jumps straight to the target, 16
	/// closes 1/16 of the gap each frame.
	/// </summary>
	float openingSpeed = 1;
	AudioSource backgroundRisingVolume;
	List<AudioSource> loadingSound;
	AudioSource fillingSound;
	float originalLoadingBackgroundValue;
	public SHGUIview lastView;
	public APPspeaklab(){
		allowCursorDraw = false;
		views = new List<SHGUIview>();		
		centeringContainter = new SHGUIview();
		AddSubView(centeringContainter);
		overrideFadeInSpeed = 0.1f;
		x = 32;
		y = 12;
		currentWidths = new List<float>();
		targetWidths = new List<float>();
		volumeHistory = new List<float>();
		volumeHistory.Add(0);
		for (int i=0;i<SHGUI.current.resolutionY;i++){
			currentWidths.Add(0);
			targetWidths.Add(0);
		}
		backgroundRisingVolume = AudioManager.Instance.PlayClip(AudioManager.AudioClips["ApproachingBackground"],null,0,AudioManager.Instance.mixerInterfaceSFX, 128,true,true,true);

	}
	/// <summary>
	/// Clears like SoftClear, then slows the easing (default 16) so the band shrinks gradually
	/// instead of snapping.
	/// </summary>
	public void ClearViews(float openingSpeedAfterwards = 16){
		SoftClear();
		openingSpeed = openingSpeedAfterwards;
	}
	public void SoftClear(){
		for (int i=0;i<views.Count;i++){
			views[i].Kill();
		}
		// Zeroed targets are recomputed by Update from currentWidths; with no views left it pulls
		// every row toward -1.
		for (int i=0;i<targetWidths.Count;i++){
			targetWidths[i] = 0;
		}
		views = new List<SHGUIview>();
		Punch();
	}
	/// <summary>
	/// Returns false for a null lastView or any type other than the three checked.
	/// </summary>
	public bool IsLastViewComplete(){
		if (lastView is SHGUIprompter) {
			return (lastView as SHGUIprompter).IsFinished();
		}
		if (lastView is SHGUIguruchatwindow) {
			return (lastView as SHGUIguruchatwindow).finished;
		}
		if (lastView is SHGUIsimplechoice) {
			return (lastView as SHGUIsimplechoice).remove;
		}
		return false;
	}
	public SHGUIprompter AddPrompter(string content){
		var SHguy = new SHGUIprompter(0,0,'w');
		SHguy.SetInput(content,true);
		SHguy.DrawSpaces = true;
		SHguy.maxLineLength = 64;
		SHguy.DisregardParentsFadeSpeeds = true;
		centeringContainter.AddSubView(SHguy);
		views.Add(SHguy);
		lastView = SHguy;
		// Each console callback from the prompter punches the band, so printed text makes it
		// pulse.
		SHguy.thisConsoleCallback = ()=>{
			Punch();
		};
		return SHguy;
	}
	public SHGUIguruchatwindow AddChat(string content, bool interactive){
		var SHguy = new SHGUIguruchatwindow(null);
		if (interactive) {
			SHguy.SetInteractive();
		}
		SHguy.SetContent(content);
		SHguy.SetWidth(64);
		centeringContainter.AddSubView(SHguy);
		SHguy.textElement.thisConsoleCallback= ()=>{
			Punch();
		};
		SHguy.DisregardParentsFadeSpeeds = true;
		views.Add(SHguy);
		lastView = SHguy;
		if (interactive) {
			Punch();
		}
		return SHguy;
	}
	public SHGUIsimplechoice AddSpoilerChoice(){
		var SHLord = new SHGUIsimplechoice(0,0);
		SHLord.DisregardParentsFadeSpeeds = true;
		views.Add(SHLord);
		centeringContainter.AddSubView(SHLord);
		lastView = SHLord;
		return SHLord;
	}
	/// <summary>
	/// Sets generalPunchUp to 3 (decayed by Update) and adds 1 to volumeHistory[0] (rippled
	/// outward); silent skips only the sound, and ApproachingBrainScan swaps the clip and
	/// randomizes its pitch by 0.1.
	/// </summary>
	public void Punch(bool silent = false, bool ApproachingBrainScan = false){
		generalPunchUp = 3;
		volumeHistory[0] = volumeHistory[0]+1;
		string soundName = "ApproachingPunch";
		float baseLevel = 0.5f;
		bool generalLevel = true;
		AudioSource source = null;
		if (ApproachingBrainScan){
			soundName = "ApproachingBrainScan";
			baseLevel = 0.8f;
			generalLevel = false;
		}
		if (!silent){
			source = AudioManager.Instance.PlayClip(AudioManager.AudioClips[soundName],null,1,AudioManager.Instance.mixerInterfaceSFX, 128,true,false,true);
			if (ApproachingBrainScan){
				source.gameObject.AddComponent<RandomizePitchOnStart>().PitchRandomization = 0.1f;
			}
		}


	}
	public void PunchNoHistoryVolume(){
		
		// Bigger general swell with no volumeHistory entry, so no ripple and no sound.
		generalPunchUp = 10;
	}
	public override void Update (){
		// First pass stacks views down from 0: a prompter takes 1 row, a chat 3, a choice 2;
		// prompters and chats are centred horizontally by half their width.
		int offset = 0;
		for (int i=0;i<views.Count;i++){
			if (views[i] is SHGUIprompter){
				SHGUIprompter prompter =  views[i] as SHGUIprompter;
				prompter.x = -prompter.GetLineLength()/2;
				prompter.y = offset;
				offset++;
			} else if (views[i] is SHGUIguruchatwindow){
				SHGUIguruchatwindow chat =  views[i] as SHGUIguruchatwindow;
				chat.x = -chat.width/2;
				chat.y = offset;
				offset += 3;
			} else if (views[i] is SHGUIsimplechoice){
				SHGUIsimplechoice chat =  views[i] as SHGUIsimplechoice;
				chat.x = 0;
				chat.y = offset;
				offset += 2;
			}
		}
		// Shifts the container up by half the stack height; e.g. one prompter and one chat give
		// offset 4 and centering -2.
		int centering = -offset/2;
		if (views.Count > 0) {
			centeringContainter.y = centering;
		}
		offset=0;
		// Uses the same row counts as the first pass so widened rows line up with the views; a
		// chat's middle row gets 2 extra.
		for (int i=0;i<views.Count;i++){
			int width = GetWidthForView(views[i]);
			if (views[i] is SHGUIprompter){
				SetWidth(offset,centering,width);
				offset++;
			} else if (views[i] is SHGUIguruchatwindow){
				SetWidth(offset,centering,width);
				SetWidth(offset+1,centering,width+2);
				SetWidth(offset+2,centering,width);
				offset+=3;
			} else if (views[i] is SHGUIsimplechoice){
				offset+=2;
			}
		}
		int highspeed = -1;
		// Reading from a copy lets the -1 overrides steer targets without writing into
		// currentWidths; with no views every row reads -1 and the band drains.
		var tempCurrentWidths = new List<float>(currentWidths);
		if (views.Count == 0) {
			for (int i=0;i<tempCurrentWidths.Count;i++){
				tempCurrentWidths[i] = highspeed;
			}
		}
		// Loses 1/12 of itself per frame, e.g. 3 becomes 2.75.
		generalPunchUp = generalPunchUp+(0-generalPunchUp)/12;
		tempCurrentWidths[0] = highspeed;
		tempCurrentWidths[tempCurrentWidths.Count-1] = highspeed;
		targetWidths[0] = highspeed;
		targetWidths[targetWidths.Count-1] = highspeed;
		float stickStrength = 0.33f;
		float stickStrengthNear = 0.33f;
		// Each target is the mean of the row and its direct neighbours (two rows at the edges),
		// e.g. widths 0, 15, 0 give the middle row 5.
		for (int i=0;i<targetWidths.Count;i++){
			float targetWidth = 0;
			int counted = 0;
			for (int j=0;j<targetWidths.Count;j++){
				if (Mathf.Abs(j-i) < 2){
					targetWidth += tempCurrentWidths[j];
					counted++;
				}
			}
			targetWidths[i] = targetWidth/counted;


		}
		for (int i=0;i<currentWidths.Count;i++){
			currentWidths[i] = currentWidths[i]+(targetWidths[i]-currentWidths[i])/openingSpeed;
		}
		// The widest row, never below 0, drives the audio on a 0 to 24 scale.
		float maxLevel = 0;
		for (int i=0;i<currentWidths.Count;i++){
			if (currentWidths[i] > maxLevel) {
				maxLevel = currentWidths[i];
			}
		}
		// The low-pass filters added here once are fetched with GetComponent in the loop below.
		if (loadingSound == null) {
			loadingSound = AudioManager.Instance.FindAudioSourceOnScene("R_Terminal_LoadingC");
			for (int i=0;i<loadingSound.Count;i++){
				loadingSound[i].bypassEffects = false;
				var filter = loadingSound[i].gameObject.AddComponent<AudioLowPassFilter>();
				filter.cutoffFrequency = 10000;

			}
		}

		if (fillingSound == null) {
			fillingSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["SpeakLabFilling"],null,0,null, 128,false,true,true);
		}
		if (fillingSound != null) {
			// E.g. maxLevel 12 gives 0.1; from 24 up it stays at 0.2.
			fillingSound.volume = Mathf.Clamp(maxLevel/24f*0.2f,0,0.2f);
		}

		for (int i=0;i<loadingSound.Count;i++){
			// The loading sound ducks and muffles as the band widens: at maxLevel 12 it plays at
			// half LoadingSoundVolume with a 5000 Hz cutoff, and from 24 up at 0.05 and 1000 Hz.
			loadingSound[i].volume= Mathf.Clamp(AudioManager.LoadingSoundVolume - AudioManager.LoadingSoundVolume*(maxLevel/24f),0.05f,AudioManager.LoadingSoundVolume);
			loadingSound[i].gameObject.GetComponent<AudioLowPassFilter>().cutoffFrequency = Mathf.Clamp(10000 - 10000*(maxLevel/24f),1000,10000);
		}

		volumeHistoryWaiter -= Time.unscaledDeltaTime;
		if (volumeHistoryWaiter < 0) {
			volumeHistoryWaiter = 0.024f;
			volumeHistory.Insert(0,0);
			if (volumeHistory.Count > 12) {
				volumeHistory.RemoveAt(12);
			}
		}
		// Adds each entry to the two rows at that distance from row 12, skipping the end rows, so
		// a punch spreads as a symmetric wave; it is added every frame, so values accumulate.
		for (int i=0;i<volumeHistory.Count;i++){
			int index = Mathf.Abs(12-i);
			if (index > 0 && index < currentWidths.Count-1 ){
				currentWidths[index]+=volumeHistory[i];
			}
			int index2 = Mathf.Abs(12+i);
			if (index2 > 0 && index2 < currentWidths.Count-1 ){
				currentWidths[index2]+=volumeHistory[i];
			}
		}

		base.Update ();
	}
	/// <summary>
	/// Row is i plus 12 plus the centering offset; out-of-range rows are ignored and the width only
	/// ever raises currentWidths.
	/// </summary>
	void SetWidth (int i, int offset, float width) {
		int target = (i+12+offset);
		if (target < 0) {
			return;
		}
		if (target >= targetWidths.Count) {
			return;
		}
		if (currentWidths[(i+12+offset)] < width){
			currentWidths[(i+12+offset)] = width;
		}
	}
	/// <summary>
	/// Half the line length plus a margin of 5, e.g. a 64-wide chat gives 37; other types give 0.
	/// </summary>
	int GetWidthForView(SHGUIview view){
		if (view is SHGUIprompter){
			return (view as SHGUIprompter).GetLineLength()/2+5;
		}
		if (view is SHGUIguruchatwindow){
			
			return (view as SHGUIguruchatwindow).width/2+5;
		}
		return 0;
	}

	/// <summary>
	/// Half-width is the faded width plus the general swell plus that row's ripple, mirrored either
	/// side of x with rows centred on y; e.g. cw 3 draws spaces at j 0 and 1 and a glitch at 2.
	/// </summary>
	public override void Redraw (int offx, int offy){
		for (int i=0;i<currentWidths.Count;i++){
			int cw = (int)(currentWidths[i]*fade);
			cw += (int)generalPunchUp;
			cw += GetVolumeForIndex(i);
			for (int j=0;j<cw;j++){
				char c = ' ';
				if (j>=cw-1){
					c = StringScrambler.GetGlitchChar();
				}
				SHGUI.current.SetPixelFront(c,x+j,y+i-currentWidths.Count/2,'w');
				SHGUI.current.SetPixelFront(c,x-j,y+i-currentWidths.Count/2,'w');

			}
		}
		base.Redraw(offx,offy);
	}
	/// <summary>
	/// Returns the ripple at this row's distance from row 12, or 0 past the history length.
	/// </summary>
	int GetVolumeForIndex(int i){
		i = Mathf.Abs(i-12);
		if (i < 0) {
			return 0;
		}
		if (i > volumeHistory.Count-1) {
			return 0;
		}

		return (int)volumeHistory[i];
	}

}
