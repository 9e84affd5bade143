// Stand-ins for NGUI 2.x's layout and motion pieces (UIRoot, UIPanel, UIAnchor, UIGrid,
// UIDraggablePanel, UICenterOnChild, UITweener, TweenColor): they keep what the game sets and
// reads. UIGrid lays its children out in a row or a column; the centring ends at once (the next
// frame); panels are neither dragged nor scrolled and tweens do not run: nothing is drawn.
using System;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	/// <summary>How many virtual pixels fill the screen's height.</summary>
	public int manualHeight = 720;
	/// <summary>The height the UI is laid out for: the fixed manualHeight.</summary>
	public int activeHeight { get { return manualHeight; } }
}

public class UIPanel : MonoBehaviour
{
	/// <summary>The clipping rectangle: centre x, y and size z, w.</summary>
	public Vector4 clipRange { get; set; }
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>Puts the active children one cell apart, in order, keeping each one's z.</summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, z) : new Vector3(0f, -cellHeight * i, z);
			i++;
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public float scrollWheelFactor;

	/// <summary>NGUI moves the content back to its start; nothing is moved here.</summary>
	public void ResetPosition() { }
	/// <summary>NGUI scrolls the content by delta times scrollWheelFactor; nothing is moved here.</summary>
	public void Scroll(float delta) { }
}

public class UICenterOnChild : MonoBehaviour
{
	/// <summary>Called when the centring has ended.</summary>
	public Action onFinished;
	bool centring;

	void OnEnable() { Recenter(); }

	/// <summary>Starts the centring; it ends in the next Update while enabled, which calls onFinished.</summary>
	public void Recenter() { centring = true; }

	void Update()
	{
		if (!centring) return;
		centring = false;
		if (onFinished != null) onFinished();
	}
}

public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
}

public class TweenColor : UITweener { }
