/*
 * Shows one tutorial subtitle at a time until the player learns the skill it names or its timeout
 * runs out. RequestTutorialMessage stores the message and shows it either at once or, after a
 * delay, from Update. PlayerKnowledge flags set through SetPlayerKnowledge decide when the message
 * is cleared.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
	public Dictionary<string,bool> PlayerKnowledge = new Dictionary<string,bool>();
	public static TutorialManager CURRENT;

	private string currentRequirement = string.Empty;
	private string currentMessage = string.Empty;
	private float TimeOut = -1f;
	private bool doTimeOut;
	private int interval = 1;
	private float Delay;
	private bool doDelay;
	private int firstupdates = 5;

	private void Awake()
	{
		CURRENT = this;
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		// The first five frames are skipped before any timer or subtitle work.
		firstupdates--;
		if (firstupdates >= 0) return;
		 TimeOut -= Time.unscaledDeltaTime;
		 Delay -= Time.unscaledDeltaTime;
		// Re-queues the message whenever the subtitle queue empties, so it repeats until cleared.
		if(Delay < 0f && TextManager.SubtitleQueueLength () < 1 && !String.IsNullOrEmpty(currentMessage))
		{
		    TextManager.AddSubtitleToQueue(currentMessage);
		}
		interval--;
		// Clearing is checked on the first active frame and then every tenth frame.
		if(interval == 0)
		{
			interval = 10;
			if(currentMessage!=string.Empty)
			{
				if(PlayerKnowledge.ContainsKey(currentRequirement)&&PlayerKnowledge[currentRequirement]==true)
				{
					ResetTutorialMessage();
				}
				if(true == doTimeOut&&TimeOut<0.0f)
				{			
					ResetTutorialMessage();
				}
			}
		}
	}
	public void ResetTutorialMessage()
	{
		currentMessage = string.Empty;
		currentRequirement = string.Empty;
	}

	public void RequestTutorialMessage(string message, string requirement, float timeout, float delay)
	{
		if (GameplayModifiers.CurrentChallenge != null) return;
		message = LocalizationManager.Instance.GetLocalized(message);
		if (GetPlayerKnowledge (requirement))
			return;

		if (GameplayModifiers.CURRENT != null && GameplayModifiers.CURRENT.UntutorialableModsActive ())
		{
			return;
		}
		TimeOut = timeout;
		// A timeout of zero or less means the message never times out.
		doTimeOut = TimeOut>0f;
		currentMessage = message;
		currentRequirement = requirement;
		Delay = delay;
		doDelay = Delay>0f;

		if (Delay > 0)
		{
			return;
		}
		TextManager.SetSubtitle(message, true, true);
	}	

	public void SetPlayerKnowledge(string knowledge, bool state = true)
	{
		PlayerKnowledge[knowledge] = state;
	}

	public bool GetPlayerKnowledge(string knowledge)
	{
		if (PlayerKnowledge.ContainsKey(knowledge))
		{
			return PlayerKnowledge[knowledge];
		}
		return false;
	}

	public void ResetKnowledge()
	{
		// The keys are copied first so that values can be written without changing the dictionary
		// while its keys are enumerated.
		var keys = new List<string>(PlayerKnowledge.Keys);
		for (int x = 0; x < keys.Count; x++)
		{
			var currentKey = keys[x];
			PlayerKnowledge[currentKey] = false;
		}
	}
}
