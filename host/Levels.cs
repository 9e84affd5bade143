// The start's part of Unity's scenes: it builds level 0 (menu), 1 (pool table) and 2 (carom
// table) from code, with the objects that the scripts look up by name or tag and the game's
// MonoBehaviours on them. Sizes and places are plain numbers in metres, as the game's own distances
// are: a pool table's bed is 44 by 22 balls, a carom table's 46 by 23, the bed's top at y = 0.
// Widgets that the scripts only find by name are made on demand by GameObject.Find (stubs/UnityEngine).
using System;
using System.Reflection;
using UnityEngine;

public static partial class Levels
{
	/// <summary>The daytime server of this start; a test may set its clock.</summary>
	public static Daytime.DaytimeServer daytime;

	/// <summary>Points the settings at this machine, starts the daytime server and opens the menu.</summary>
	public static Commands Start()
	{
		Engine.Reset();
		daytime = new Daytime.DaytimeServer();
		ScTimeService.hosts = new[] { "127.0.0.1" };
		ScTimeService.port = daytime.port;
		ScInternetConnCheck.pingAddress = "127.0.0.1";
		Engine.levelBuilder = Build;
		AddPrefabs();
		Engine.LoadLevelNow(0);
		return new Commands();
	}

	public static void Stop()
	{
		PlayerPrefs.Save();
		if (daytime != null) daytime.Stop();
		daytime = null;
	}

	static void Build(int level)
	{
		if (level == 0) Menu();
		else Table(level == 2);
	}

	/// <summary>An object at a path ("a/b" under a), carrying the given components. One without a
	/// body or collider is a widget: it gets the stand-in components it is asked for, as a blank
	/// object made on demand does.</summary>
	public static GameObject Make(string path, params Type[] components)
	{
		int slash = path.LastIndexOf('/');
		GameObject go = new GameObject(path.Substring(slash + 1));
		go.madeOnDemand = Array.FindIndex(components, t => typeof(Rigidbody).IsAssignableFrom(t) || typeof(Collider).IsAssignableFrom(t)) < 0;
		if (slash >= 0) go.transform.SetParent(GameObject.Find(path.Substring(0, slash)).transform, false);
		foreach (Type t in components) FillAssets(go.AddComponent(t));
		return go;
	}

	internal static GameObject Make(string path, string tag, params Type[] components)
	{
		GameObject go = Make(path, components);
		go.tag = tag;
		return go;
	}

	/// <summary>The sounds, textures and materials that a scene would link into a script's fields:
	/// blank ones, each named after its field.</summary>
	static void FillAssets(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType;
			if (f.GetValue(c) == null && (t == typeof(AudioClip) || t == typeof(Texture) || t == typeof(Texture2D) || t == typeof(Material)))
				f.SetValue(c, Asset(t, f.Name));
			Array items = f.GetValue(c) as Array;
			if (items != null && t.GetElementType() == typeof(Material))
				for (int i = 0; i < items.Length; i++)
					if (items.GetValue(i) == null) items.SetValue(Asset(typeof(Material), f.Name + i), i);
		}
	}

	static UnityEngine.Object Asset(Type t, string name)
	{
		UnityEngine.Object o = t == typeof(Material) ? new Material((Shader)null) : t == typeof(AudioClip) ? (UnityEngine.Object)new AudioClip() : new Texture2D(2, 2);
		o.name = name;
		return o;
	}

	static void AddPrefabs()
	{
		GameObject reward = new GameObject("PrefabSpinReward");
		reward.SetActive(false);
		Make("prize_icon", typeof(UISprite)).transform.SetParent(reward.transform, false);
		Make("prize_title", typeof(UILabel)).transform.SetParent(reward.transform, false);
		Make("prize_val", typeof(UILabel)).transform.SetParent(reward.transform, false);
		reward.AddComponent<Prize>();
		Resources.Add("PrefabSpinReward", reward);
	}

	internal static GameObject Box(GameObject go, Vector3 position, Vector3 size)
	{
		go.transform.position = position;
		go.transform.localScale = size;
		return go;
	}
}
