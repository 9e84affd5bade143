// Stand-ins for Unity 4's immediate-mode GUI (GUI, GUIStyle, GUISkin): nothing is drawn. A
// button answers true in the frame in which the mouse button is released over its rectangle,
// as Unity's does; the start's tap gives that release. Labels keep the text of the frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter = 4 }
	public enum FontStyle { Bold = 1 }

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public class GUISkin : Object
	{
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle label { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		/// <summary>Stand-in extra: the labels and boxes shown in the last OnGUI pass, with their rectangles.</summary>
		public static readonly List<KeyValuePair<Rect, string>> shown = new List<KeyValuePair<Rect, string>>();

		static bool Released(Rect position)
		{
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		public static bool Button(Rect position, string text) { return Released(position); }
		public static bool Button(Rect position, Texture image) { return Released(position); }
		public static void Label(Rect position, string text) { shown.Add(new KeyValuePair<Rect, string>(position, text)); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { Label(position, text); }
		public static void Box(Rect position, Texture image) { }
	}
}
