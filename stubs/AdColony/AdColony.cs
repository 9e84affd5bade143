// Stand-in for the AdColony SDK's AdColony class: Configure and the show calls print what they
// ask for; no zone has a video until the start or a test raises AdColony's availability callback
// (RaiseAdAvailabilityChange), and the other callbacks come only from their Raise... methods.
using System;
using System.Collections.Generic;

public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool ad_was_shown);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);
	public delegate void AdAvailabilityChangeDelegate(bool available, string zone_id);

	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;
	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;

	static readonly HashSet<string> availableZones = new HashSet<string>();

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		Console.WriteLine("AdColony: configure app " + app_id + " zones " + string.Join(", ", zone_ids));
	}

	public static bool IsVideoAvailable(string zone_id) { return availableZones.Contains(zone_id); }

	public static void ShowVideoAd(string zone_id) { Console.WriteLine("AdColony: show video of zone " + zone_id); }
	public static void ShowV4VC(bool popup_result, string zone_id) { Console.WriteLine("AdColony: show rewarded video of zone " + zone_id); }

	// Stand-in extras: the start or a test raises each callback as the SDK would.
	public static void RaiseAdAvailabilityChange(bool available, string zone_id)
	{
		if (available) availableZones.Add(zone_id); else availableZones.Remove(zone_id);
		if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(available, zone_id);
	}
	public static void RaiseVideoFinished(bool ad_was_shown) { if (OnVideoFinished != null) OnVideoFinished(ad_was_shown); }
	public static void RaiseV4VCResult(bool success, string name, int amount) { if (OnV4VCResult != null) OnV4VCResult(success, name, amount); }
}
