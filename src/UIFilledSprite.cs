/*
 * NGUI sprite whose type property always returns Filled.
 */
using UnityEngine;

/// <summary>
/// Sprite that is always drawn with the filled type.
/// </summary>

[ExecuteInEditMode]
public class UIFilledSprite : UISprite
{
	public override Type type { get { return Type.Filled; } }
}
