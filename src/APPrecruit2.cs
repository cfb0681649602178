/*
 * Builds a scripted recruitment sequence as a queue of timeline phases, all registered in the
 * APPrecruit2 constructor before anything plays. Helper methods each append one or more phases
 * whose callbacks run later, so any field they need is first copied into a local and the closure
 * keeps that snapshot. A chat phase ends when its window reports finished. A spam-cloud phase
 * spawns twenty seeded copies of one line. A voices sequence places lines in one APPvoices view at
 * descending slots. APPrecruitredirect shows a waiting box, then after a countdown opens a recruit
 * page with a claim token or shows a server-failure box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class APPrecruit2:SHGUIanimationtimeline
{
	/// <summary>
	/// Windows spawned by AddSpamCloudPhase; AddSpamCloudKillPhase reads this list when it plays,
	/// so it must be queued after the spam phase.
	/// </summary>
	List<SHGUIchatpositioner>spamCloud;
	/// <summary>
	/// Countdown before all spam windows have their character delays reset together; once used it
	/// is set to float.MaxValue so the reset happens once.
	/// </summary>
	float simulataneusSpeakingDelay=1f;
	/// <summary>
	/// Next slot and scroll center for AddChatToVoicesSimplePositioning; each call lowers the slot
	/// by 1 and the center by 0.5, and StartVoicesSequence resets both to 10.
	/// </summary>
	int simpleVoicesPosition=10;
	float simpleVoicesCenter=10;

	public APPrecruit2()
	{
		
		Init();

		string[]friendsNames=null;

		// Phases play in the order queued here; true makes a chat interactive, false hides its
		// instructions.
		AddChatPhase(LocalizationAccessHelperExtensions.T("APPrecruit2.01.ONE_OF_US"),false);
		AddSpamCloudPhase(LocalizationAccessHelperExtensions.T("APPrecruit2.02.ONE_OF_US"));
		AddChatPhase(LocalizationAccessHelperExtensions.T("APPrecruit2.03.ONE_OF_US"),true);
		// Queued right after the interactive chat, so all spam windows are cleared together once
		// the player finishes it.
		AddSpamCloudKillPhase();

		// Voices phases must sit between StartVoicesSequence and EndVoicesSequence, since each
		// captures the APPvoices made by the most recent start.
		StartVoicesSequence();
		ResetVoicesSimplePositioning();
		AddChatToVoicesSimplePositioning(LocalizationAccessHelperExtensions.T("APPrecruit2.04.WE_NEED_MORE"),false);
		AddChatToVoicesSimplePositioning(LocalizationAccessHelperExtensions.T("APPrecruit2.05.GIVE_US_YOUR_FRIENDS"),false);
		AddChatToVoicesSimplePositioning(LocalizationAccessHelperExtensions.T("APPrecruit2.06.GIVE_US_NAMES"),false);
		EndVoicesSequence();

		if (friendsNames!=null) {
			for(int i=0;i<friendsNames.Length;i++){
				NewPhase().EndAfter(0.2f);
				AddChatPhase(friendsNames[i],true);
			}
			AddChatPhase(LocalizationAccessHelperExtensions.T("APPrecruit2.07.CONTACT_THEM_USE_THIS_PHRASE"),false);
		}
		else {
			AddChatPhase(LocalizationAccessHelperExtensions.T("APPrecruit2.07.CONTACT_THEM_USE_THIS_PHRASE2"),false);
		}

		NewPhase().EndAfter(1f);

		// Without names, a localized placeholder list supplies them; each name is formatted into
		// the invite phrase and all are shown together in one multi-chat phase.
		if (friendsNames == null || friendsNames.Length == 0)
		{
			friendsNames = LocalizationAccessHelperExtensions.ListT("APPrecruit2.08.FRIEND_NAME_HERE___FRIEND_NAME").ToArray();
		}

		if (friendsNames.Length > 0)
		{
			string[] friendphrases = new string[friendsNames.Length];
			for(int i=0;i<friendsNames.Length;i++)
			{
				string friendInvitePhrase = LocalizationAccessHelperExtensions.T("APPrecruit2.09.HI_0__YOU_HAVE_TO_PLAY_THIS_GAME");
				friendphrases[i] = string.Format(friendInvitePhrase,friendsNames[i]);
			}
			AddMultiChatPhase(friendphrases,true);
		}

		NewPhase().EndAfter(0.5f);
		AddChatPhase(LocalizationAccessHelperExtensions.T("APPrecruit2.10.KEEP_THE_SECRET"),false);
		NewPhase().EndAfter(0.5f);
		AddChatPhase(LocalizationAccessHelperExtensions.T("APPrecruit2.11.SPREAD_THE_SYSTEM"),false);
		NewPhase().EndAfter(0.5f);
		AddChatPhase(LocalizationAccessHelperExtensions.T("APPrecruit2.12.RECRUIT"),false);
		NewPhase().EndAfter(0.5f);
		// Final phase covers the whole screen with a filled rect, holds it two seconds, then kills
		// the app.
		NewPhase()
			.OnStart(
			()=>{
				AddSubView(new SHGUIrect(0,0,SHGUI.current.resolutionX,SHGUI.current.resolutionY,'0'));
			})
			.EndAfter(2.0f)
			.OnEnd(
			()=>{
				Kill();
			});
	}

	void AddChatPhase(string chatContent,bool interactive)
	{
		// The lambdas capture this variable, so the window created in OnStart replaces this one
		// and is the one OnUpdate, EndCondition and OnEnd see.
		SHGUIguruchatwindow chat=new SHGUIguruchatwindow(null);

		NewPhase()
			.OnStart(
			()=>{
				chat=new SHGUIguruchatwindow(null);
				chat.SetContent(chatContent);
				chat.desiredWidth=25;
				if (interactive)
				{
					chat.interactable=true;
					chat.SetInteractive();
				}
				else
				{
					chat.showInstructions=false;
				}
				chat.y=10;
				AddSubView(chat);
			})
			.OnUpdate(
			()=>{
				// Recentred every frame around column 32 and row 11 using the current size; e.g.
				// width 25 gives x = 32 - 12 = 20.
				chat.x=32-chat.width/2;
				chat.y=11-chat.height/2;
			})
			.EndCondition(
			()=>{
				return chat.finished;
			})
			.OnEnd(
			()=>{
				chat.Kill();
			});
	}

	void AddSpamCloudKillPhase()
	{
		NewPhase()
			.OnStart(
			() => {
				for(int i=0;i<spamCloud.Count;i++)
				{
					spamCloud[i].Kill();
				}
			})
			.EndInstantly();
	}

	void AddSpamCloudPhase(string chatContent)
	{
		spamCloud=new List<SHGUIchatpositioner>();
		int mx=5;
		int my=1;

		for(int a=0;a<20;a++)
		{
			{
				// Per-iteration copy so each phase closure keeps its own index.
				int _a=a;

				// Seeding per window gives the same cloud layout on every run. With a 20-character
				// line, x is drawn from 5 to 38 (upper bound exclusive) and shifted by 12, giving
				// 17 to 50; y falls in 2 to 19.
				UnityEngine.Random.seed=13274+_a;
				int _preX=UnityEngine.Random.Range(0+mx,64-chatContent.Length-mx)+12;
				int _preY=UnityEngine.Random.Range(1+my,21-my);

				// Each window gets its own 0.01-second phase, so the twenty appear in quick
				// succession.
				NewPhase()
					.OnStart(
					()=>{
						SHGUIchatpositioner c=SHGUI.current.GetCenteredChatWindow("^Fr^W9"+chatContent,_preX,_preY,false,22);
						spamCloud.Add(c);
						AddSubView(c);
					})
					.EndAfter(0.01f);
			}
		}

		NewPhase()
			.OnStart(
			()=>{
				for(int i=0;i<spamCloud.Count;i++){
					// Only the first two windows keep their text sounds, so the twenty copies do
					// not all play audio.
					if (i!=0 && i!=1)
					{
						spamCloud[i].chat.textElement.muteSounds=true;
					}
				}
				simulataneusSpeakingDelay=0.6f;
			})
			.OnUpdate(
			()=>{
				simulataneusSpeakingDelay-=Time.unscaledDeltaTime;
				// After 0.6 seconds, resetting every window's character delay makes them type in
				// step; MaxValue keeps this from repeating during the rest of the 3.6-second
				// phase.
				if (simulataneusSpeakingDelay<0){
					for(int i=0;i<spamCloud.Count;i++){
						spamCloud[i].chat.textElement.ResetCurrentCharDelay();
					}
					simulataneusSpeakingDelay=float.MaxValue;
				}
			})
			.EndAfter(3.6f);

	}

	/// <summary>
	/// Both input overrides ignore input while the view fades out.
	/// </summary>
	public override void ReactToInputKeyboard (SHGUIinput key)
	{
		if (fadingOut)
		{
			return;
		}
		base.ReactToInputKeyboard (key);
	}

	public override void ReactToInputMouse (int x, int y, bool clicked, SHGUIinput scroll)
	{
		if (fadingOut)
		{
			return;
		}
		base.ReactToInputMouse (x, y, clicked, scroll);
	}

	APPvoices lastVoices;

	public void StartVoicesSequence()
	{
		lastVoices=new APPvoices();

		// Local copy, because lastVoices is replaced by a later StartVoicesSequence but this phase
		// must add the instance created here.
		APPvoices _voices=lastVoices;
		simpleVoicesPosition=10;
		simpleVoicesCenter=10;
		NewPhase()
			.OnStart(
			()=>{
				AddSubView(_voices);
			})
			.EndInstantly();
	}

	public void AddScrollInstructionToVoices(float scrollPosition,bool instant=false)
	{
		APPvoices _voices=lastVoices;
		NewPhase()
			.OnStart(
			()=>{
				_voices.ScrollToPosition(scrollPosition, instant);
			})
			.EndInstantly();
	}

	/// <summary>
	/// A positive delay ends the phase after that many seconds; otherwise it waits for the voices
	/// view to report finished.
	/// </summary>
	public void AddChatToVoices(string chatContent,bool interactive,int position=-1,float delay=-1)
	{
		APPvoices _voices=lastVoices;
		SHGUIanimationphase currentPhase = NewPhase()
			.OnStart(
			() => {
				_voices.DisplayContentAtPosition(chatContent,interactive,position);
			});

		if (delay > 0)
		{
			currentPhase.EndAfter(delay);
		}
		else
		{
			currentPhase.EndCondition(
			()=>{
				return _voices.IsFinished();
			});
		}
	}

	public void ResetVoicesSimplePositioning()
	{
		APPvoices _voices=lastVoices;
		// Captured now, so the scroll uses the center as it was when the phase was queued.
		float _center=simpleVoicesCenter;
		NewPhase()
			.OnStart(
			()=>{
				_voices.ScrollToPosition(_center,true);
			});
	}

	public int AddChatToVoicesSimplePositioning(string chatContent,bool interactive,float delay=-1)
	{
		APPvoices _voices=lastVoices;
		float _center=simpleVoicesCenter;
		// Snapshots taken before the fields are decremented below; e.g. the first three calls
		// after a start use slots 10, 9, 8 and centers 10, 9.5, 9.
		int _position=simpleVoicesPosition;
		SHGUIanimationphase currentPhase = NewPhase()
			.OnStart(
			()=>{
				_voices.ScrollToPosition(_center,false);
				_voices.DisplayContentAtPosition(chatContent,interactive,_position);
			});

		simpleVoicesPosition--;
		simpleVoicesCenter-=0.5f;

		if (delay > 0)
		{
			currentPhase.EndAfter(delay);
		}
		else
		{
			currentPhase.EndCondition(
			()=>{
				return _voices.IsFinished();
			});
		}

		// The returned slot can be passed to WaitForVoicesPositionToEnd.
		return _position;
	}

	public void WaitForVoicesToEnd()
	{
		APPvoices _voices=lastVoices;
		NewPhase()
			.EndCondition(
			()=>{
				return _voices.IsFinished();
			});
	}

	public void WaitForVoicesPositionToEnd(int position)
	{
		APPvoices _voices=lastVoices;
		NewPhase()
			.EndCondition(
			()=>{
				return _voices.IsPositionFinished(position);
			});
	}

	/// <summary>
	/// Kills the captured voices view once the earlier voices phases have ended.
	/// </summary>
	public void EndVoicesSequence()
	{
		APPvoices _voices = lastVoices;
		NewPhase()
			.OnStart(
			()=>{
				_voices.Kill();
			})
			.EndInstantly();
	}
}

public class APPrecruitredirect : SHGUIview
{
	const int TextOffset = 2;
	SHGUIview _text;
	SHGUIview _loadingIndicator;
	SHGUIview _container;
	bool _failedToReachServer = false;

	float _timer;
	public APPrecruitredirect()
	{
		dontDrawViewsBelow = false;
		_timer = 3.0f;
		string text = LocalizationAccessHelperExtensions.T("APPrecruitredirect.commandText.01.ACQUIRING_CODE");

		// Container is centred on screen; width is the text plus padding, e.g. 20 characters give
		// 27 columns.
		int containerWidth = text.Length + 3 + 4;
		_container = AddSubView(new SHGUIview());
		_container.x = SHGUI.current.resolutionX / 2 - containerWidth / 2;
		_container.y = SHGUI.current.resolutionY / 2 - 4;

		_container.AddSubView(new SHGUIrect(0, 0, containerWidth, 4, '0'));
		_container.AddSubView(new SHGUIframe(0, 0, containerWidth, 4, 'r'));
		_container.AddSubView(new SHGUItext(text, 3, TextOffset, stringformatting: false));
		// The loading indicator sits two columns past the end of the text.
		_container.AddSubView(new SHGUILoadingIndicator(text.Length + TextOffset + 2, TextOffset, 0.05F));
		_container.AddSubView(new SHGUItext (LocalizationManager.Instance.GetLocalized("CANCEL_INPUT"), containerWidth - 3, 4, stringformatting: false).GoFromRight());

		// Starts the id request now so it can complete during the fade-in and countdown.
		Assets.Scripts.Utilities.Replays.KillstagramIdManager.Instance.AcquireKillstagramIdAsync();
	}

	public override void Update()
	{
		base.Update();

		if (_failedToReachServer)
		{
			return;
		}

		// The three-second countdown only runs once the fade-in is almost complete.
		if (fade < 0.99F)
		{
			return;
		}

		_timer -= Time.unscaledDeltaTime;

		if (_timer < 0 && !fadingOut)
		{
			// Opening the page needs both a cached id and a non-empty claim token; any other
			// outcome falls through to the failure box.
			if (!string.IsNullOrEmpty(Assets.Scripts.Utilities.Replays.KillstagramIdManager.Instance.GetCachedKillstagramId()))
			{
                string token = Assets.Scripts.Utilities.Replays.KillstagramIdManager.Instance.AcquireDiscountClaimToken();
                if (!string.IsNullOrEmpty(token))
                {
                    SHGUI.current.PopView();
                    Kill();
                    Application.OpenURL(Assets.Scripts.Utilities.Replays.KillstagramController.FrontendAddress + string.Format("/recruit/{0}", token));
                    return;
                }
			}
            // Set before the box is built, so later Updates return early and the box is built only
            // once.
            _failedToReachServer = true;
            string text = LocalizationAccessHelperExtensions.T("APPkillstagram.commandText.02.FAILED_TO_REACH_SERVER");
                int containerWidth = text.Length + 4 + 1;
            _container = AddSubView(new SHGUIview());
            _container.x = SHGUI.current.resolutionX / 2 - containerWidth / 2;
            _container.y = SHGUI.current.resolutionY / 2 - 4;
            _container.AddSubView(new SHGUIrect(0, 0, containerWidth, 4, '0'));
            _container.AddSubView(new SHGUIframe(0, 0, containerWidth, 4, 'r'));
            _container.AddSubView(new SHGUItext(text, 3, TextOffset, stringformatting: false));
            _container.AddSubView(new SHGUItext (LocalizationManager.Instance.GetLocalized("CANCEL_INPUT"), containerWidth - 3, 4, stringformatting: false).GoFromRight());
		}
	}

	public override void ReactToInputKeyboard (SHGUIinput key)
	{
		if (fadingOut)
		{
			return;
		}

		// Escape pops this view; other keys are ignored.
		if(key==SHGUIinput.esc){
			SHGUI.current.PopView();
		}
	}
}
