// Stand-in extra, not a Unity type: the player loop that Unity itself runs. The start (host/) and
// the tests call Frame() to run one frame with a fixed time step; everything the MonoBehaviours
// are sent (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy,
// coroutines, SendMessage, level loads) goes through here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The time step of one frame and of one FixedUpdate, in seconds.</summary>
		public static float frameStep = 0.02f;
		/// <summary>Builds level n (the scene's objects and their MonoBehaviours); set by the start.</summary>
		public static Action<int> levelBuilder;
		/// <summary>Exceptions thrown by the scripts' messages: Unity logs them and goes on.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static readonly List<GameObject> liveObjects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static List<Behaviour> loading;
		static int pendingLevel = -1;
		static float fixedTime;

		/// <summary>Destroys every object and sets time, input and level back to their start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in liveObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			liveObjects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear();
			exceptions.Clear();
			loading = null; pendingLevel = -1; fixedTime = 0f;
			Time.Reset();
			Input.Reset();
			Application.loadedLevel = 0;
			Application.quitRequested = false;
		}

		/// <summary>Builds level n now, as Unity loads a scene: all objects first, then Awake and OnEnable.</summary>
		public static void LoadLevelNow(int level)
		{
			pendingLevel = -1;
			foreach (GameObject go in liveObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			Application.loadedLevel = level;
			BeginLoad();
			if (levelBuilder != null) levelBuilder(level);
			EndLoad();
		}

		internal static void RequestLevel(int level) { pendingLevel = level; }

		/// <summary>While a level is built, AddComponent waits with Awake until every object stands.</summary>
		public static void BeginLoad() { if (loading == null) loading = new List<Behaviour>(); }
		public static void EndLoad()
		{
			List<Behaviour> added = loading;
			loading = null;
			if (added != null) foreach (Behaviour b in added) Wake(b);
		}

		/// <summary>Runs one frame: time, Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end of frame.</summary>
		public static void Frame()
		{
			Time.Advance(frameStep);
			Input.BeginFrame();
			foreach (Behaviour b in behaviours.ToArray())
				if (!b.started && IsLive(b)) { b.started = true; StartRoutineIfAny(b, CallWithResult(b, "Start", null)); }
			float frameDelta = Time.deltaTime;
			while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}
			Time.deltaTime = frameDelta;
			Broadcast("Update");
			StepCoroutines();
			Broadcast("LateUpdate");
			// OnGUI gets one call per frame here, while Unity calls it once per GUI event, so at
			// least a layout and a repaint pass each frame and more for input events.
			Broadcast("OnGUI");
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			PlayerPrefs.Flush();
			if (pendingLevel >= 0) LoadLevelNow(pendingLevel);
		}

		static bool IsLive(Behaviour b)
		{
			return !b.destroyed && !b.pendingDestroy && !b.gameObject.pendingDestroy && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Broadcast(string message)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b.started && IsLive(b)) Call(b, message);
		}

		internal static void Register(GameObject go) { liveObjects.Add(go); }

		internal static void OnComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (loading != null) loading.Add(b);
			else Wake(b);
		}

		static void Wake(Behaviour b)
		{
			if (b.destroyed || b.awoken || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void OnActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
			{
				if (nowActive)
				{
					if (!b.gameObject.activeInHierarchy) continue;
					if (!b.awoken) { if (loading == null) Wake(b); }
					else if (b.enabled) Call(b, "OnEnable");
				}
				else if (b.awoken && b.enabled) Call(b, "OnDisable");
			}
			if (!nowActive) coroutines.RemoveAll(c => c.owner.gameObject.transform.IsChildOf(go.transform));
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message on one component; returns whether it had the method.</summary>
		internal static bool Call(Component c, string name, object arg = null)
		{
			bool had;
			Invoke(c, name, arg, out had);
			return had;
		}

		internal static object CallWithResult(Component c, string name, object arg)
		{
			bool had;
			return Invoke(c, name, arg, out had);
		}

		static object Invoke(Component c, string name, object arg, out bool had)
		{
			MethodInfo m = arg != null ? FindMethod(c.GetType(), name, 1) : null;
			object[] args = null;
			if (m != null) args = new object[] { arg };
			else
			{
				m = FindMethod(c.GetType(), name, 0);
				if (m == null && arg == null && (m = FindMethod(c.GetType(), name, 1)) != null)
				{
					Type p = m.GetParameters()[0].ParameterType;
					args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
				}
			}
			had = m != null;
			if (m == null) return null;
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException);
				Debug.LogException(e.InnerException);
				return null;
			}
			catch (ArgumentException e)
			{
				exceptions.Add(e);
				Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": " + e.Message);
				return null;
			}
		}

		/// <summary>SendMessage: calls the method on every MonoBehaviour of the object.</summary>
		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
				{
					bool had;
					object r = Invoke(c, name, arg, out had);
					if (had) { any = true; StartRoutineIfAny((MonoBehaviour)c, r); }
				}
			return any;
		}

		static void StartRoutineIfAny(Behaviour b, object result)
		{
			IEnumerator e = result as IEnumerator;
			if (e != null && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, e);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine, owner = owner };
			if (routine == null) return co;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { exceptions.Add(e); Debug.LogException(e); more = false; }
			if (!more) { coroutines.Remove(co); return; }
			co.waitFor = co.routine.Current;
		}

		/// <summary>Resumes the coroutines that yielded null, and those waiting on a WWW that is done.</summary>
		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!coroutines.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				WWW www = co.waitFor as WWW;
				// Any yielded value other than an unfinished WWW resumes the routine in the next
				// frame here, so a WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate or
				// yielded Coroutine does not wait as it would in Unity.
				if (www == null || www.isDone) Step(co);
			}
		}

		// ---- objects ----

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform t in new List<Transform>(go.transform.children)) DestroyNow(t.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				go.transform.DetachFromParent();
				liveObjects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			// Destroying a Transform destroys its whole object here, while Unity refuses it and
			// logs an error asking for Destroy on the GameObject instead.
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); return; }
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && !b.destroyed)
			{
				if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
				if (b.awoken) Call(b, "OnDestroy");
				behaviours.Remove(b);
				coroutines.RemoveAll(c => c.owner == (object)b);
			}
			c.destroyed = true;
		}

		/// <summary>Destroy waits for the end of the frame, as in Unity; till then the object gets no more messages.</summary>
		internal static void DeferDestroy(Object obj) { obj.pendingDestroy = true; if (!toDestroy.Contains(obj)) toDestroy.Add(obj); }

		internal static List<Object> FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in liveObjects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		/// <summary>GameObject.Find: an "a/b" path walks children; a missing object is made on demand.</summary>
		internal static GameObject Find(string path)
		{
			bool rootOnly = path.StartsWith("/");
			string[] parts = path.TrimStart('/').Split('/');
			GameObject first = null;
			foreach (GameObject go in liveObjects)
				if (!go.destroyed && go.name == parts[0] && (!rootOnly || go.transform.parent == null)
					&& (first == null || (!first.activeInHierarchy && go.activeInHierarchy))) first = go;
			// A name that no object has gives a new blank object here, where Unity's
			// GameObject.Find gives null. When only inactive objects match, the loop above returns
			// one of them, which Unity's Find never does.
			if (first == null) first = new GameObject(parts[0]) { madeOnDemand = true };
			Transform t = first.transform;
			for (int i = 1; i < parts.Length; i++) t = t.Find(parts[i]);
			return t.gameObject;
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type found;
			if (typeCache.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type t in SafeTypes(a))
					if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
				if (found != null) break;
			}
			typeCache[name] = found;
			return found;
		}
		static Type[] SafeTypes(Assembly a)
		{
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
		}

		/// <summary>The stand-in type that a blank scene object gets when asked for type, or null.</summary>
		internal static Type StandInTypeFor(Type type)
		{
			if (type.Assembly != typeof(Engine).Assembly || type == typeof(Transform)) return null;
			if (type == typeof(Renderer)) return typeof(MeshRenderer);
			if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(Collider)) return null;
			return type;
		}

		/// <summary>Object.Instantiate: copies an object with its children and components.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object copy = (Object)memberwiseClone.Invoke(original, null);
				copy.ResetIdentity();
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			BeginLoad();
			bool outer = loading.Count == 0;
			GameObject clone = CloneObject(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component && !(pair.Value is Transform)) Remap((Component)pair.Value, map);
			clone.name = source.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (outer) EndLoad();
			return map[original];
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, madeOnDemand = source.madeOnDemand };
			go.SetActive(source.activeSelf || source.isAsset);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.CopyLocalFrom(source.transform);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)memberwiseClone.Invoke(c, null);
				copy.ResetIdentity();
				copy.attachedTo = go;
				Behaviour b = copy as Behaviour;
				if (b != null) { b.awoken = false; b.started = false; }
				go.components.Add(copy);
				map[c] = copy;
				OnComponentAdded(copy);
			}
			foreach (Transform child in source.transform.children) CloneObject(child.gameObject, go.transform, map);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.Name == "attachedTo") continue;
					Object v = f.GetValue(c) as Object;
					Object mapped;
					if (!ReferenceEquals(v, null) && map.TryGetValue(v, out mapped)) f.SetValue(c, mapped);
				}
		}
	}
}
