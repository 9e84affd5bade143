// Stand-ins for NGUI 2.x's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UIFilledSprite,
// UITexture): they hold the text, colour, alpha, sprite name, fill and texture that the game sets
// and reads; nothing is drawn. As in NGUI 2.x, a widget's size is its transform's localScale.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	/// <summary>The colour's alpha, as NGUI keeps it.</summary>
	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	/// <summary>NGUI redraws a changed widget; nothing is drawn here.</summary>
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	public FillDirection fillDirection { get; set; } = FillDirection.Radial360;
	float fill = 1f;
	/// <summary>How much of the sprite shows, 0 to 1.</summary>
	public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	public bool invert { get; set; }
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}
