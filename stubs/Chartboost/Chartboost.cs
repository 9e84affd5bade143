// Stand-in for the Chartboost SDK (namespace ChartboostSDK): the game's cache and show calls
// print what they ask for, and nothing is cached or shown until the start or a test raises
// Chartboost's own events through the Raise... methods.
using System;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }

		/// <summary>
		/// Only Default is defined in this stub, while the Chartboost SDK's CBLocation also
		/// predefines other locations, such as Startup and HomeScreen.
		/// </summary>
		public static readonly CBLocation Default = new CBLocation("Default");

		public override string ToString() { return name; }
	}

	/// <summary>
	/// This stub defines three impression errors, while the SDK's CBImpressionError has more, so a
	/// cast from the SDK's numbers would not match.
	/// </summary>
	public enum CBImpressionError { Internal, InternetUnavailable, NoAdFound }

	public static class CBExternal
	{
		public static void cacheInterstitial(CBLocation location) { Console.WriteLine("Chartboost: cache interstitial at " + location); }
		public static void showInterstitial(CBLocation location) { Console.WriteLine("Chartboost: show interstitial at " + location); }
		public static void showMoreApps(CBLocation location) { Console.WriteLine("Chartboost: show More Apps at " + location); }
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didCacheInterstitial, didDisplayInterstitial, didClickInterstitial, didCloseInterstitial, didDismissInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didCacheMoreApps, didDisplayMoreApps, didClickMoreApps, didCloseMoreApps, didDismissMoreApps;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;

		// Stand-in extras: the start or a test raises each event as the SDK would.
		public static void RaiseDidCacheInterstitial(CBLocation location) { if (didCacheInterstitial != null) didCacheInterstitial(location); }
		public static void RaiseDidDisplayInterstitial(CBLocation location) { if (didDisplayInterstitial != null) didDisplayInterstitial(location); }
		public static void RaiseDidClickInterstitial(CBLocation location) { if (didClickInterstitial != null) didClickInterstitial(location); }
		public static void RaiseDidCloseInterstitial(CBLocation location) { if (didCloseInterstitial != null) didCloseInterstitial(location); }
		public static void RaiseDidDismissInterstitial(CBLocation location) { if (didDismissInterstitial != null) didDismissInterstitial(location); }
		public static void RaiseDidFailToLoadInterstitial(CBLocation location, CBImpressionError error) { if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, error); }
		public static void RaiseDidCacheMoreApps(CBLocation location) { if (didCacheMoreApps != null) didCacheMoreApps(location); }
		public static void RaiseDidDisplayMoreApps(CBLocation location) { if (didDisplayMoreApps != null) didDisplayMoreApps(location); }
		public static void RaiseDidClickMoreApps(CBLocation location) { if (didClickMoreApps != null) didClickMoreApps(location); }
		public static void RaiseDidCloseMoreApps(CBLocation location) { if (didCloseMoreApps != null) didCloseMoreApps(location); }
		public static void RaiseDidDismissMoreApps(CBLocation location) { if (didDismissMoreApps != null) didDismissMoreApps(location); }
		public static void RaiseDidFailToLoadMoreApps(CBLocation location, CBImpressionError error) { if (didFailToLoadMoreApps != null) didFailToLoadMoreApps(location, error); }
	}
}
