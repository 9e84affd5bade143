// Stand-in for the StartApp SDK's StartAppWrapper: the calls print what they ask for; no ad is
// loaded until the start or a test raises the load result (RaiseReceiveAd / RaiseFailedToReceiveAd),
// and the display events come only from their Raise... methods.
using System;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public interface AdEventListener
		{
			void onReceiveAd();
			void onFailedToReceiveAd();
		}

		public interface AdDisplayListener
		{
			void adHidden();
			void adDisplayed();
			void adClicked();
		}

		static AdEventListener loadListener;
		static AdDisplayListener displayListener;
		static bool loaded;

		public static void init() { Console.WriteLine("StartApp: init"); }
		public static void loadAd() { loadAd(null); }
		public static void loadAd(AdEventListener listener) { loadListener = listener; Console.WriteLine("StartApp: load ad"); }
		public static void showAd(AdDisplayListener listener) { displayListener = listener; loaded = false; Console.WriteLine("StartApp: show ad"); }

		/// <summary>The back key: shows the loaded ad, if any, and says whether it did.</summary>
		public static bool onBackPressed(string gameObjectName)
		{
			if (!loaded) return false;
			loaded = false;
			Console.WriteLine("StartApp: show ad on back key");
			return true;
		}

		// Stand-in extras: the start or a test raises each event as the SDK would.
		public static void RaiseReceiveAd() { loaded = true; if (loadListener != null) loadListener.onReceiveAd(); }
		public static void RaiseFailedToReceiveAd() { loaded = false; if (loadListener != null) loadListener.onFailedToReceiveAd(); }
		public static void RaiseAdDisplayed() { if (displayListener != null) displayListener.adDisplayed(); }
		public static void RaiseAdHidden() { if (displayListener != null) displayListener.adHidden(); }
		public static void RaiseAdClicked() { if (displayListener != null) displayListener.adClicked(); }
	}
}
