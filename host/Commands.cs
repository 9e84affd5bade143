// The start's commands, one a line (the README lists them): frames to run, messages to send as
// NGUI's buttons do, touch, key and axis input, scripts put on objects as a scene puts them, the
// physics engine's reports, and show. The outside services' part is in Services.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public partial class Commands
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
				if (TakesProduct(target, w[2])) { output.WriteLine("? " + w[2] + " takes a product id: a product comes only from billing's answer"); break; }
				MonoBehaviour owner = null;
				MethodInfo several = w.Length > 4 ? Method(target, w[2], w.Length - 3, out owner) : null;
				if (several != null) several.Invoke(owner, Array.ConvertAll(several.GetParameters(), p => Value(w[p.Position + 3], p.ParameterType)));
				else target.SendMessage(w[2], w.Length > 3 ? Argument(target, w[2], string.Join(" ", w, 3, w.Length - 3)) : null, SendMessageOptions.DontRequireReceiver);
				Frames(1);
				break;
			case "click":
				if (!Shown(w[1])) break;
				GameObject.Find(w[1]).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				Frames(1);
				break;
			case "pick":
				if (!Shown(w[1])) break;
				GameObject.Find(w[1]).GetComponent<UIPopupList>().selection = string.Join(" ", w, 2, w.Length - 2);
				Frames(1);
				break;
			case "add":
				Add(w);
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
			case "axis":
				Input.SetAxis(w[1], F(w[2]));
				break;
			case "button":
				Input.SetAxis(w[1], w[2] == "on" ? 1f : 0f);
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
				if (w.Length > 1) Show(GameObject.Find(w[1]).transform); else Show();
				break;
			case "quit":
				quit = true;
				break;
			default:
				if (RunService(w)) break;
				output.WriteLine("? unknown command: " + w[0]);
				break;
		}
	}

	/// <summary>The typed argument as the receiving method takes it (Value), a method that takes a
	/// string first; with no such method, @path is the object at that path.</summary>
	static object Argument(GameObject target, string method, string s)
	{
		MonoBehaviour owner;
		MethodInfo m = Method(target, method, 1, out owner, !s.StartsWith("@"));
		if (m != null) return Value(s, m.GetParameters()[0].ParameterType);
		return s.StartsWith("@") ? GameObject.Find(s.Substring(1)) : s;
	}

	/// <summary>The method of a script on target that takes that many arguments, and the script;
	/// in each class, one that takes a string first when asked.</summary>
	static MethodInfo Method(GameObject target, string method, int arguments, out MonoBehaviour owner, bool stringFirst = false)
	{
		foreach (KeyValuePair<MonoBehaviour, MethodInfo[]> declared in Declared(target))
		{
			Predicate<MethodInfo> takes = x => x.Name == method && x.GetParameters().Length == arguments;
			MethodInfo m = (stringFirst ? Array.Find(declared.Value, x => takes(x) && x.GetParameters()[0].ParameterType == typeof(string)) : null) ?? Array.Find(declared.Value, takes);
			if (m != null) { owner = declared.Key; return m; }
		}
		owner = null;
		return null;
	}

	/// <summary>Whether a script's method of that name takes a product id, which only billing's
	/// answer hands in.</summary>
	static bool TakesProduct(GameObject target, string method)
	{
		foreach (KeyValuePair<MonoBehaviour, MethodInfo[]> declared in Declared(target))
			if (Array.Exists(declared.Value, m => m.Name == method && Array.Exists(m.GetParameters(), p => p.ParameterType == typeof(E_PRODUCT_ID)))) return true;
		return false;
	}

	/// <summary>Each script on target with the methods of each of its classes, its own class first.</summary>
	static IEnumerable<KeyValuePair<MonoBehaviour, MethodInfo[]>> Declared(GameObject target)
	{
		foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				yield return new KeyValuePair<MonoBehaviour, MethodInfo[]>(b, t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
	}

	/// <summary>A typed value as type t takes it: @path is the object at that path, or its component of
	/// type t (its transform too); a comma list is a vector, an array or a list; an enum value or a
	/// static member of t goes by its name; a class of fields is NAME:VALUE pairs split by ';'.</summary>
	public static object Value(string s, Type t)
	{
		if (s.StartsWith("@"))
		{
			GameObject go = GameObject.Find(s.Substring(1));
			return typeof(Component).IsAssignableFrom(t) ? go.GetComponent(t) : go;
		}
		if (t.IsEnum) return Enum.Parse(t, s);
		if (t == typeof(Vector3) || t == typeof(Vector2))
		{
			float[] v = Array.ConvertAll(s.Split(','), F);
			return t == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
		}
		Type element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		if (element != null)
		{
			string[] items = s.Split(',');
			Array a = Array.CreateInstance(element, items.Length);
			for (int i = 0; i < items.Length; i++) a.SetValue(Value(items[i], element), i);
			return t.IsArray ? a : Activator.CreateInstance(t, a);
		}
		if (t.IsPrimitive || t == typeof(string)) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		FieldInfo named = t.GetField(s, BindingFlags.Public | BindingFlags.Static);
		if (named != null && named.FieldType == t) return named.GetValue(null);
		object o = Activator.CreateInstance(t);
		foreach (string pair in s.Split(';')) Set(o, pair, ':');
		return o;
	}

	/// <summary>Sets the field or property NAME of o from "NAME=VALUE" (the separator given); a
	/// message's enum fields take a member's name.</summary>
	static void Set(object o, string assignment, char separator)
	{
		int at = assignment.IndexOf(separator);
		string name = assignment.Substring(0, at), value = assignment.Substring(at + 1);
		FieldInfo f = o.GetType().GetField(name);
		Type typed;
		if (f != null && payloads.ContainsValue(o.GetType()) && fieldEnums.TryGetValue(name, out typed)) f.SetValue(o, Convert.ChangeType(Value(value, typed), f.FieldType));
		else if (f != null) f.SetValue(o, Value(value, f.FieldType));
		else { PropertyInfo p = o.GetType().GetProperty(name); p.SetValue(o, Value(value, p.PropertyType)); }
	}

	/// <summary>add PATH SCRIPT [FIELD=VALUE ...]: the component on the object at PATH (made if
	/// missing), its public fields set before its Awake and Start run, as a scene puts it.</summary>
	void Add(string[] w)
	{
		Engine.BeginLoad();
		try
		{
			Component added = GameObject.Find(w[1]).AddComponent(w[2]);
			if (added == null) output.WriteLine("? no script " + w[2]);
			else for (int i = 3; i < w.Length; i++) Set(added, w[i], '=');
		}
		finally { Engine.EndLoad(); }
	}

	/// <summary>Whether the object is shown, as a tap needs; a hidden one is reported.</summary>
	bool Shown(string path)
	{
		if (GameObject.Find(path).activeInHierarchy) return true;
		output.WriteLine(path + " is hidden");
		return false;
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
	/// inside them that have text, with the text of their active labels and input fields.</summary>
	public void Show()
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			if (!IsPanel(go)) continue;
			List<string> lines = new List<string>();
			foreach (Component c in go.GetComponentsInChildren<Component>())
			{
				string text = c is UILabel ? ((UILabel)c).text : c is UIInput ? ((UIInput)c).text : null;
				if (Owner(c.transform) == go.transform && !string.IsNullOrEmpty(text))
					lines.Add("  " + Path(c.transform).Substring(Path(go.transform).Length + 1) + ": " + text.Replace("\n", " / "));
			}
			if (lines.Count == 0 && go.transform.parent != null) continue;
			output.WriteLine("[" + Path(go.transform) + "]");
			foreach (string line in lines) output.WriteLine(line);
		}
	}

	/// <summary>show PATH: the object's position and rotation, its children by name, and the fields and
	/// properties of each of its components with their values.</summary>
	void Show(Transform t)
	{
		output.WriteLine("[" + Path(t) + "] position " + Text(t.position) + " rotation " + Text(t.rotation.eulerAngles));
		List<string> children = new List<string>();
		for (int i = 0; i < t.childCount; i++) children.Add(t.GetChild(i).name);
		output.WriteLine("  children: " + string.Join(", ", children));
		const BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (Component c in t.gameObject.GetComponents<Component>())
		{
			output.WriteLine("  " + c.GetType().Name);
			for (Type type = c.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(declared))
					if (!f.Name.StartsWith("<")) output.WriteLine("    " + f.Name + ": " + Text(f.GetValue(c)));
				foreach (PropertyInfo p in type.GetProperties(declared))
					if (p.GetMethod != null && p.GetMethod.IsPublic && p.GetIndexParameters().Length == 0) output.WriteLine("    " + p.Name + ": " + Text(p.GetValue(c)));
			}
		}
	}

	/// <summary>A value as show prints it: a Unity object by its name, a vector as a comma list, a
	/// list or dictionary by its entries, another of the game's classes by its fields.</summary>
	static string Text(object v, int depth = 0)
	{
		if (v is UnityEngine.Object) return (UnityEngine.Object)v == null ? "null" : ((UnityEngine.Object)v).name;
		if (v == null) return "null";
		if (v is string) return (string)v;
		if (v is IFormattable && v.GetType().IsPrimitive) return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
		if (v is Vector2 || v is Vector3 || v is Quaternion) return string.Join(",", Array.ConvertAll(v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public), f => Text(f.GetValue(v))));
		List<string> entries = new List<string>();
		if (v is System.Collections.IDictionary)
			foreach (System.Collections.DictionaryEntry e in (System.Collections.IDictionary)v) entries.Add(Text(e.Key, depth + 1) + ": " + Text(e.Value, depth + 1));
		else if (v is System.Collections.IEnumerable)
			foreach (object e in (System.Collections.IEnumerable)v) entries.Add(Text(e, depth + 1));
		else if (v.GetType().IsClass && v.GetType().Namespace == null && depth < 3)
			foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) entries.Add(f.Name + ": " + Text(f.GetValue(v), depth + 1));
		else return v.ToString();
		return (v is System.Collections.IEnumerable ? "[" : "{") + string.Join(", ", entries) + (v is System.Collections.IEnumerable ? "]" : "}");
	}

	static bool IsPanel(GameObject go) { return go.name.StartsWith("Panel"); }

	static Transform Owner(Transform t)
	{
		for (Transform p = t; p != null; p = p.parent) if (IsPanel(p.gameObject)) return p;
		return null;
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
}
