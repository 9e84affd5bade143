// Stand-ins for UnityEngine.Application and Screen of Unity 4. The platform is Android, the one
// platform whose classes the game has; LoadLevel asks Engine to build the level at the end of the
// frame; OpenURL prints the address; Quit sets a flag that the start reads.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int loadedLevel { get; internal set; }
		public static int targetFrameRate { get; set; }
		/// <summary>Stand-in extra: what the start answers for internetReachability.</summary>
		public static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static NetworkReachability internetReachability { get { return reachability; } }
		/// <summary>Stand-in extra: set by Quit; the start ends its loop.</summary>
		public static bool quitRequested;

		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string persistentDataPath
		{
			get { string p = Path.Combine(Path.GetDirectoryName(PlayerPrefs.path), "persistent"); Directory.CreateDirectory(p); return p; }
		}

		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void Quit() { quitRequested = true; Console.WriteLine("Application.Quit"); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
	}

	public static class QualitySettings { public static int antiAliasing { get; set; } }
}
