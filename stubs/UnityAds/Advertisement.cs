// Stand-in for Unity Ads (namespace UnityEngine.Advertisements): Initialize and Show print what
// they ask for; no ad is ready until the start or a test raises it (RaiseReady), and a shown ad's
// result reaches its callback only when raised (RaiseShowResult).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool ready;
		static Action<ShowResult> pending;

		public static bool isSupported { get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
			Console.WriteLine("Unity Ads: initialize game " + appId + (testMode ? " in test mode" : ""));
		}

		public static bool IsReady() { return ready; }

		public static void Show(string zoneId) { Show(zoneId, null); }
		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("Unity Ads: show " + zoneId);
			ready = false;
			pending = options == null ? null : options.resultCallback;
		}

		// Stand-in extras: the start or a test says when an ad is ready and how the shown one ended.
		public static void RaiseReady(bool isReady) { ready = isReady; }
		public static void RaiseShowResult(ShowResult result)
		{
			Action<ShowResult> callback = pending;
			pending = null;
			if (callback != null) callback(result);
		}
	}
}
