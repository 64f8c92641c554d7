// Stand-in for the ex2D library: a bitmap-font text (no drawing, only its state).
using UnityEngine;

/// <summary>
/// Text drawn with a bitmap font; the colour runs from topColor to botColor.
/// </summary>
public class exSpriteFont : MonoBehaviour
{
	public string text = "";
	public Color topColor = Color.white;
	public Color botColor = Color.white;

	/// <summary>The text while enabled and not empty.</summary>
	internal override string ScreenText { get { return enabled && !string.IsNullOrEmpty(text) ? text : null; } }
}
