// Stand-in for the AppLovin SDK's AppLovin class: the calls print what they ask for; the SDK's
// events (LOADEDINTER, DISPLAYEDINTER, HIDDEN, LOADEDREWARDED, REWARDAPPROVEDINFO, ...) reach the
// listener object only when the start or a test raises them (RaiseEvent).
using System;
using UnityEngine;

public static class AppLovin
{
	static string listenerName;

	public static void SetSdkKey(string sdkKey) { Console.WriteLine("AppLovin: SDK key " + sdkKey); }
	public static void InitializeSdk() { Console.WriteLine("AppLovin: initialize"); }
	/// <summary>Events go to onAppLovinEventReceived on the object of this name.</summary>
	public static void SetUnityAdListener(string gameObjectName) { listenerName = gameObjectName; }
	public static void PreloadInterstitial() { Console.WriteLine("AppLovin: load interstitial"); }
	public static void LoadRewardedInterstitial() { Console.WriteLine("AppLovin: load rewarded video"); }
	public static void ShowInterstitial() { Console.WriteLine("AppLovin: show interstitial"); }
	public static void ShowRewardedInterstitial() { Console.WriteLine("AppLovin: show rewarded video"); }

	/// <summary>Stand-in extra: sends the SDK's event name to the listener, as the SDK does.</summary>
	public static void RaiseEvent(string ev)
	{
		if (listenerName != null) GameObject.Find(listenerName).SendMessage("onAppLovinEventReceived", ev, SendMessageOptions.DontRequireReceiver);
	}
}
