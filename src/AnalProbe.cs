/*
 * Sends gameplay and hardware data to Unity Analytics as custom events. Per-attempt details build
 * up in the shared CurrentPlaythrough point and in ActionListBuilder between calls. PushProbeAsync
 * sends one LevelPlaythrough event from the given point plus the builder's text, then replaces
 * both statics with fresh empty objects so the next attempt starts clean. PushEnvironmentSurvey
 * sends device, screen, quality and language data once per run, guarded by a static flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SUPERHOTSPY.Models;
using UnityEngine;
using UnityEngine.Analytics;

/**
 * Anal Probe: Analytics but with less sign-posting
 */

public static class AnalProbe
{
	public static LevelPlaythroughPoint CurrentPlaythrough = new LevelPlaythroughPoint();
	/// <summary>
	/// Text appended here during an attempt becomes the ActionList field of the next
	/// LevelPlaythrough event.
	/// </summary>
	public static StringBuilder ActionListBuilder = new StringBuilder();

	public static void PushProbeAsync(LevelPlaythroughPoint point)  {
		
		Debug.Log("Pushing analytics probe - Level Playthrough");

		//meta stuff
		string eventName = "LevelPlaythrough";
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		
		eventData.Add("UserID",Preloader.deviceID);
		eventData.Add("AttemptGametime",point.AttemptGametime);
		eventData.Add("AttemptRealtime",point.AttemptRealtime);
		eventData.Add("AttemptNumber",point.AttemptNumber);
		eventData.Add("AttemptSuccessful",point.AttemptSuccessful);
		eventData.Add("FPSAverage",point.FPSAverage);
		eventData.Add("FinishedBefore",point.FinishedBefore);
		eventData.Add("LevelName",point.LevelName);
		// With no active challenge, the Challenge field holds an empty string rather than null.
		eventData.Add("Challenge", GameplayModifiers.CurrentChallenge != null ? GameplayModifiers.CurrentChallenge.Name : string.Empty);
		eventData.Add("ActionList",ActionListBuilder.ToString());

		Analytics.CustomEvent(eventName,eventData);
		
		// The reset comes after the event is built, so the ActionList that is sent still holds the
		// finished attempt. It replaces the static point even when a different point was passed
		// in.
		CurrentPlaythrough = new LevelPlaythroughPoint();
		ActionListBuilder = new StringBuilder(); //resets the action list as well

	}

	/// <summary>
	/// Set only after CustomEvent returns, so every later call in the same run returns at once.
	/// </summary>
	static bool _environmentSurveySent = false;
	public static void PushEnvironmentSurvey()
	{
		if(_environmentSurveySent)
			return;

		Debug.Log("Pushing analytics probe - Environment Survey");

		//meta stuff
		string eventName = "EnvironmentSurvey";
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		
		eventData.Add("UserID",Preloader.deviceID);
		eventData.Add("DeviceModel",SystemInfo.deviceModel);
		eventData.Add("CPUName",SystemInfo.processorType);
		eventData.Add("CPUCores",SystemInfo.processorCount);
		eventData.Add("Memory",SystemInfo.systemMemorySize);
		eventData.Add("GPUName",SystemInfo.graphicsDeviceName);
		eventData.Add("GPUMemory",SystemInfo.graphicsMemorySize);
		eventData.Add("ScreenWidth",Screen.width);
		eventData.Add("ScreenHeight",Screen.height);
		eventData.Add("GameQuality",QualitySettings.GetQualityLevel().ToString());
		eventData.Add("OSVersion",SystemInfo.operatingSystem);
		eventData.Add("Language",Settings.Instance.CurrentLanguage);


		Analytics.CustomEvent(eventName,eventData);
		_environmentSurveySent = true;
	}
}
