// Stand-ins for NGUI 2.x's controls (UIButton, UIButtonMessage, UICheckbox, UISlider, UIInput,
// UIPopupList, UIScrollBar): they keep the values the game sets and reads. A click reaches them
// as the OnClick message (the start or a test sends it): UIButtonMessage then sends its function
// to its target, and UICheckbox flips its state; a new popup selection is sent to its receiver.
// Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color defaultColor { get; set; } = Color.white;
	public Color disabledColor = Color.grey;

	/// <summary>Gives the button's widget (on its object, else the first below it) the colour of its state.</summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		UIWidget w = GetComponentInChildren<UIWidget>();
		if (w != null) w.color = shouldBeEnabled ? defaultColor : disabledColor;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName = "";

	/// <summary>Sends functionName, with this button's object, to the target, or to this object when it has none.</summary>
	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject to = target != null ? target : gameObject;
		to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked { get; set; } = true;

	void OnClick() { if (enabled) isChecked = !isChecked; }
}

public class UISlider : MonoBehaviour
{
	float value = 1f;
	/// <summary>The slider's position, 0 to 1.</summary>
	public float sliderValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }

	/// <summary>NGUI redraws the thumb to the value; nothing is drawn here.</summary>
	public void ForceUpdate() { }
}

public class UIInput : MonoBehaviour
{
	public string text { get; set; } = "";
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	string selected;

	/// <summary>The item chosen: a new one is sent, as functionName, to the eventReceiver.</summary>
	public string selection
	{
		get { return selected; }
		set
		{
			if (selected == value) return;
			selected = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, selected, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	float value;
	/// <summary>The bar's position, 0 to 1.</summary>
	public float scrollValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}
