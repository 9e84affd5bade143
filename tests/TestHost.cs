using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Runs the start (host/) as the program does: its level builder and loop, with typed
/// commands, on a profile of its own in a fresh PlayerPrefs file.</summary>
public sealed class TestHost : IDisposable
{
	public readonly Commands commands;
	readonly StringWriter output = new StringWriter();

	public TestHost(string prefs = null)
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs ?? NewPrefs());
		PlayerPrefs.Load();
		Debug.toConsole = false;
		commands = Levels.Start();
		commands.output = output;
	}

	public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"); }

	/// <summary>Runs the lines and returns what they printed.</summary>
	public string Run(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines) commands.Run(line);
		return output.ToString();
	}

	public static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
	public static string Label(string path) { return Find<UILabel>(path).text; }

	/// <summary>No script threw, as Unity would have logged it.</summary>
	public static void NoExceptions() { Assert.Empty(Engine.exceptions); }

	public void Dispose() { Levels.Stop(); }
}
