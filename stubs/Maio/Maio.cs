// Stand-in for the maio video-ad library (Maio): no ad network; it records what was asked and reports each ad as played.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Maio
{
	public enum FailReason
	{
		AdStockOut,
		DownloadCancelled
	}

	public static event Action OnInitialized;
	public static event Action<string, FailReason> OnFailed;
	public static event Action<string, int, bool, string> OnFinishedAd;

	/// <summary>What CanShow answers for every zone.</summary>
	public static bool AdsReady = true;

	/// <summary>The media id of the last Start, null before.</summary>
	public static string StartedMediaId;

	/// <summary>Every zone Show was called with, in order.</summary>
	public static readonly List<string> ShownZones = new List<string>();

	/// <summary>When false, an ad stays on screen after Show until Finish.</summary>
	public static bool FinishAtOnce = true;

	/// <summary>Whether the ads that finish report skipped.</summary>
	public static bool Skipped;

	static Maio()
	{
		StandIn.Resetting += () =>
		{
			OnInitialized = null;
			OnFailed = null;
			OnFinishedAd = null;
			AdsReady = true;
			StartedMediaId = null;
			ShownZones.Clear();
			FinishAtOnce = true;
			Skipped = false;
		};
	}

	public static void Start(string mediaId)
	{
		StartedMediaId = mediaId;
		if (OnInitialized != null)
		{
			OnInitialized();
		}
	}

	public static bool CanShow(string zoneId)
	{
		return AdsReady;
	}

	/// <summary>The ad plays at once unless FinishAtOnce is false.</summary>
	public static void Show(string zoneId)
	{
		ShownZones.Add(zoneId);
		if (FinishAtOnce)
		{
			Finish();
		}
	}

	/// <summary>The last shown ad ends: 30 seconds, Skipped as set, no reward parameter.</summary>
	public static void Finish()
	{
		if (OnFinishedAd != null)
		{
			OnFinishedAd(ShownZones[ShownZones.Count - 1], 30, Skipped, "");
		}
	}
}
