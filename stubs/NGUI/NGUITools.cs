// Stand-ins for NGUI 2.x's helpers NGUITools and NGUIMath: the calls the game makes, on the
// Unity stand-in's objects.
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Activates or deactivates the object. As in NGUI 2.x, activating an object whose children
	/// are all inactive activates them too (the children of Unity 3.5's scenes).
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (!state) { go.SetActive(false); return; }
		go.SetActive(true);
		foreach (Transform t in go.transform) if (t.gameObject.activeSelf) return;
		foreach (Transform t in go.transform) SetActive(t.gameObject, true);
	}

	/// <summary>Whether the object is there and active in the hierarchy.</summary>
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	/// <summary>A random whole number from min to max, both included.</summary>
	public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }

	/// <summary>Removes NGUI's colour codes ([rrggbb] and [-]) from the text.</summary>
	public static string StripSymbols(string text)
	{
		return text == null ? null : Regex.Replace(text, @"\[[0-9A-Fa-f]{6}\]|\[-\]", "");
	}
}

public static class NGUIMath
{
	/// <summary>
	/// The box holding every widget at or below child, in root's local space; each widget is a
	/// unit square centred on its transform and sized by its scale. Empty bounds when there is none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Bounds b = new Bounds(root.InverseTransformPoint(widgets[0].transform.position), Vector3.zero);
		foreach (UIWidget w in widgets)
			for (int x = -1; x <= 1; x += 2)
				for (int y = -1; y <= 1; y += 2)
					b.Encapsulate(root.InverseTransformPoint(w.transform.TransformPoint(new Vector3(0.5f * x, 0.5f * y, 0f))));
		return b;
	}
}
