// Stand-in for UnityEngine.Input of Unity 4: touches, mouse, keys and axes. The start sets what
// the next frame sees (Touch..., Press...); Engine.Frame makes it current and clears it after.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static List<Touch> nextTouches = new List<Touch>(), currentTouches = new List<Touch>();
		static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool nextMouseDown, nextMouseUp, mouseDown, mouseUp;

		public static Vector3 mousePosition { get; set; }

		public static int touchCount { get { return currentTouches.Count; } }
		public static Touch[] touches { get { return currentTouches.ToArray(); } }
		public static Touch GetTouch(int index) { return currentTouches[index]; }

		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return down.Contains(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(KeyFromName(name)); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }

		static KeyCode KeyFromName(string name) { return name.ToLowerInvariant() == "escape" ? KeyCode.Escape : KeyCode.None; }

		/// <summary>Stand-in extra: a touch that the next frame sees.</summary>
		public static void AddTouch(Touch t) { nextTouches.Add(t); }
		/// <summary>Stand-in extra: a key pressed (down this frame, up the next) in the next frame.</summary>
		public static void PressKey(KeyCode key) { nextDown.Add(key); }
		/// <summary>Stand-in extra: the mouse button pressed or released in the next frame.</summary>
		public static void SetMouseButton(bool pressed) { if (pressed) nextMouseDown = true; else nextMouseUp = true; }
		/// <summary>Stand-in extra: an axis value (Horizontal, Vertical, Jump, ...) until changed.</summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		internal static void BeginFrame()
		{
			currentTouches = nextTouches; nextTouches = new List<Touch>();
			down = nextDown; nextDown = new HashSet<KeyCode>();
			up = nextUp; nextUp = new HashSet<KeyCode>(down);
			mouseDown = nextMouseDown; mouseUp = nextMouseUp; nextMouseDown = nextMouseUp = false;
		}

		internal static void Reset()
		{
			nextTouches.Clear(); currentTouches.Clear(); nextDown.Clear(); down.Clear(); up.Clear(); nextUp.Clear();
			axes.Clear(); nextMouseDown = nextMouseUp = mouseDown = mouseUp = false;
			mousePosition = Vector3.zero;
		}
	}
}
