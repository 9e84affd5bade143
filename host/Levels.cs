// The start's part of Unity's scenes: it builds level 0 (menu), 1 (pool table) and 2 (carom
// table) from code, with the objects that the scripts look up by name or tag and the game's
// MonoBehaviours on them. Sizes and places are plain numbers: a ball is 1 unit across, a pool
// table's bed 44 by 22, a carom table's 46 by 23, the bed's top at y = 0. Widgets that the
// scripts only find by name are made on demand by GameObject.Find (stubs/UnityEngine).
using System;
using System.Reflection;
using UnityEngine;

public static class Levels
{
	static Daytime.DaytimeServer daytime;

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

	static GameObject Make(string path, string tag, params Type[] components)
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

	static void Menu()
	{
		Make("GameCenter", "TagGameCenter", typeof(ScAchivement), typeof(ScLiveUserPlayServices), typeof(ScGameCenterDataObject),
			typeof(ScPlayerStore), typeof(ScAdChartBoost), typeof(ScAdColony), typeof(ScAdAppLovin), typeof(ScUnityAds),
			typeof(ScTimeService), typeof(ScInternetConnCheck));
		Make("GameDataObject", typeof(ScGameData));
		Make("Music", "TagGameMusic", typeof(AudioSource), typeof(ScMusic));
		Make("MainCamera", "MainCamera", typeof(Camera));
		ScSpinController spin = Make("SpinController", typeof(UIScrollBar), typeof(ScSpinController)).GetComponent<ScSpinController>();
		spin.ScrollView = Make("SpinController/ScrollView");
		spin.Grid = Make("SpinController/ScrollView/Grid", typeof(UIGrid));
		Make("btnSpin", typeof(ScShake));
		Make("spinButton", typeof(ScTransform));
		Make("collectButton", typeof(ScTransform));
		Make("PanelSummary", typeof(ScPanelPopupEffect));
		Make("PanelSinglePlayerGameModes", typeof(ScPopulateGameModes));
		// The opponents' list: a slot for each computer player, wired by the menu.
		for (int i = 0; i < 20; i++) Make("PanelPlayerList/Grid/slot" + i, typeof(UIButtonMessage));
		Make("Anchor", typeof(ScGameMenu));
	}

	static void Table(bool carom)
	{
		float length = carom ? 46f : 44f, width = carom ? 23f : 22f;
		Make("MainCamera", "MainCamera", typeof(Camera), typeof(AudioSource), typeof(ScGameLogicPoolGames)).transform.position = new Vector3(0f, 30f, -20f);
		Make("Anchor", typeof(ScGameCtrl));
		Box(Make("Table", typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer)), new Vector3(0f, -0.5f, 0f), new Vector3(length + 4f, 1f, width + 4f)).rigidbody.isKinematic = true;
		Box(Make("TableCollider", typeof(MeshRenderer)), new Vector3(0f, -0.5f, 0f), new Vector3(length + 4f, 1f, width + 4f));
		Box(Make("TableMoveRegion", typeof(BoxCollider)), new Vector3(0f, 0.5f, 0f), new Vector3(length, 1f, width));
		Make("GameObjectTransform");
		Make("LineRenderer1", typeof(LineRenderer));
		Make("LineRenderer2", typeof(LineRenderer));
		Make("GuideBall", typeof(MeshRenderer));
		Make("NominatedBallHalo", typeof(MeshRenderer));
		Make("ShadowTemplate", typeof(MeshRenderer));
		// Ball 0 starts on the head spot, where the game respots the cue ball; the rack places the others.
		for (int i = 0; i < 16; i++)
			Make(i.ToString(), typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(ScBallCollider)).transform.position =
				i == 0 ? new Vector3(-length / 4f, 0.5f, 0f) : new Vector3(length / 4f, 0.5f, -width / 2f + 1.2f * i);
		// The cues' meshes, named as the cue store names them, 25 units long.
		CCueStore cues = new CCueStore();
		cues.init();
		foreach (CCue cue in cues.getCues())
			Box(Make(cue.getName(), typeof(MeshRenderer)), Vector3.zero, new Vector3(25f, 0.25f, 0.25f));
		// Cushions along the bed's four sides: rail0..3 (pool) or BantCollider0..3 (carom).
		Vector3[] side = { new Vector3(0f, 0.5f, width / 2f + 0.5f), new Vector3(length / 2f + 0.5f, 0.5f, 0f), new Vector3(0f, 0.5f, -width / 2f - 0.5f), new Vector3(-length / 2f - 0.5f, 0.5f, 0f) };
		for (int i = 0; i < 4; i++)
		{
			Vector3 size = i % 2 == 0 ? new Vector3(length, 1f, 1f) : new Vector3(1f, 1f, width);
			Box(Make((carom ? "BantCollider" : "rail") + i, typeof(BoxCollider), typeof(MeshRenderer), typeof(ScRailCollider)), side[i], size);
		}
		if (carom) return;
		Box(Make("Rail0", typeof(MeshRenderer)), side[0], new Vector3(length, 1f, 1f));
		for (int i = 0; i < 6; i++)
		{
			// Pockets: the four corners and the middle of the long sides.
			Vector3 at = new Vector3((i % 3 - 1) * (length / 2f + 0.5f), -1f, (i < 3 ? 1 : -1) * (width / 2f + 0.5f));
			Box(Make("HoleCollider" + i, typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(ScHoleCollider)), at, Vector3.one).rigidbody.isKinematic = true;
			Box(Make("AimPoint" + i, typeof(MeshRenderer)), new Vector3(at.x, 0.5f, at.z), Vector3.one);
			Box(Make("BantCollider" + i, typeof(BoxCollider), typeof(MeshRenderer)), side[i % 4], Vector3.one);
		}
	}

	static GameObject Box(GameObject go, Vector3 position, Vector3 size)
	{
		go.transform.position = position;
		go.transform.localScale = size;
		return go;
	}
}
