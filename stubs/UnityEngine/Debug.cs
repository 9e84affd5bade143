// Stand-in for UnityEngine.Debug of Unity 4: Log writes to the console; the drawing calls draw
// nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Stand-in extra: set false to keep the log off the console (the start's -q).</summary>
		public static bool toConsole = true;

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }

		static void Write(string kind, object message)
		{
			if (toConsole) Console.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}
	}
}
