// The start's commands, one a line (the README lists them): frames to run, messages to send as
// NGUI's buttons do, touch and key input, the physics engine's reports, and show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public class Commands
{
	public TextWriter output = Console.Out;
	public bool quit;

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public void Run(string line)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0])
		{
			case "run":
				Frames(w[1].EndsWith("s") ? Mathf.CeilToInt(F(w[1].TrimEnd('s')) / Engine.frameStep) : int.Parse(w[1]));
				break;
			case "send":
				GameObject target = GameObject.Find(w[1]);
				target.SendMessage(w[2], w.Length > 3 ? Argument(target, w[2], string.Join(" ", w, 3, w.Length - 3)) : null, SendMessageOptions.DontRequireReceiver);
				Frames(1);
				break;
			case "click":
				GameObject.Find(w[1]).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				Frames(1);
				break;
			case "tap":
				Touch(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[1]), F(w[2])), 1);
				break;
			case "drag":
				Touch(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), w.Length > 5 ? int.Parse(w[5]) : 10);
				break;
			case "type":
				GameObject.Find(w[1]).GetComponent<UIInput>().text = string.Join(" ", w, 2, w.Length - 2);
				Frames(1);
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				Frames(1);
				break;
			case "hit":
				Table.Hit(Table.Ball(w[1]), Table.Ball(w[2]));
				Frames(1);
				break;
			case "rail":
				Table.Hit(Table.Ball(w[1]), Table.Cushion(int.Parse(w[2])));
				Frames(1);
				break;
			case "pot":
				Table.Pot(Table.Ball(w[1]), int.Parse(w[2]));
				Frames(1);
				break;
			case "rest":
				Table.Rest();
				Frames(1);
				break;
			case "roll":
				Table.Roll(Table.Ball(w[1]), F(w[2]), F(w[3]));
				Frames(1);
				break;
			case "show":
				Show();
				break;
			case "quit":
				quit = true;
				break;
			default:
				output.WriteLine("? unknown command: " + w[0]);
				break;
		}
	}

	/// <summary>The typed argument as the receiving method takes it: @path is the object at that path.</summary>
	static object Argument(GameObject target, string method, string s)
	{
		if (s.StartsWith("@")) return GameObject.Find(s.Substring(1));
		foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(string) }, null)
					?? Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == method && x.GetParameters().Length == 1);
				if (m != null) return Convert.ChangeType(s, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
			}
		return s;
	}

	public void Frames(int n)
	{
		for (int i = 0; i < n && !quit; i++)
		{
			Engine.Frame();
			if (Application.quitRequested) quit = true;
		}
	}

	/// <summary>A finger put down at from, moved to to over the given frames, and lifted; the mouse
	/// button follows it, for the immediate-mode GUI.</summary>
	void Touch(Vector2 from, Vector2 to, int moves)
	{
		Input.mousePosition = from;
		Input.SetMouseButton(true);
		Input.AddTouch(new Touch { position = from, phase = TouchPhase.Began, tapCount = 1 });
		Frames(1);
		Vector2 last = from;
		for (int i = 1; i <= moves; i++)
		{
			Vector2 p = Vector2.Lerp(from, to, (float)i / moves);
			Input.mousePosition = p;
			Input.AddTouch(new Touch { position = p, deltaPosition = p - last, deltaTime = Engine.frameStep, phase = i == moves && p == last ? TouchPhase.Stationary : TouchPhase.Moved, tapCount = 1 });
			last = p;
			Frames(1);
		}
		Input.SetMouseButton(false);
		Input.AddTouch(new Touch { position = to, phase = TouchPhase.Ended, tapCount = 1 });
		Frames(1);
	}

	/// <summary>Prints the active panels (objects named Panel...) at the top of the scene and those
	/// inside them that have text, with the text of their active labels.</summary>
	public void Show()
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			if (!IsPanel(go)) continue;
			List<string> lines = new List<string>();
			foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
				if (Owner(label.transform) == go.transform && !string.IsNullOrEmpty(label.text))
					lines.Add("  " + Path(label.transform).Substring(Path(go.transform).Length + 1) + ": " + label.text.Replace("\n", " / "));
			if (lines.Count == 0 && go.transform.parent != null) continue;
			output.WriteLine("[" + Path(go.transform) + "]");
			foreach (string line in lines) output.WriteLine(line);
		}
	}

	static bool IsPanel(GameObject go) { return go.name.StartsWith("Panel"); }

	static Transform Owner(Transform t)
	{
		for (Transform p = t; p != null; p = p.parent) if (IsPanel(p.gameObject)) return p;
		return null;
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
}
