// Stand-in for the NGUI library: widgets (sprite, label, texture) with a colour; nothing is drawn.
using UnityEngine;

/// <summary>
/// Base of the NGUI widgets: a tint colour and its alpha.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	/// <summary>Seen on screen: enabled and not fully transparent.</summary>
	protected bool Visible { get { return enabled && color.a > 0f; } }
}

/// <summary>
/// Sprite widget; the derived sprite classes fix their draw type.
/// </summary>
public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public virtual Type type { get { return Type.Simple; } }

	internal override bool IsScreenShape { get { return Visible; } }
}

/// <summary>
/// Text widget.
/// </summary>
public class UILabel : UIWidget
{
	public string text = "";

	internal override string ScreenText { get { return Visible && !string.IsNullOrEmpty(text) ? text : null; } }
}

/// <summary>
/// Widget showing a whole texture through its material.
/// </summary>
public class UITexture : UIWidget
{
	public Material material;

	internal override bool IsScreenShape { get { return Visible; } }
}

/// <summary>
/// Text input field (the project only derives from it).
/// </summary>
public class UIInput : MonoBehaviour
{
}
