/*
 * NGUI sprite whose type property always returns Sliced; UITiledSprite builds on it and overrides
 * that property again.
 */
using UnityEngine;

/// <summary>
/// Sliced sprite is similar to a UIWidget, except it's sliced, which means it's good for resizable GUI elements. Sliced sprites can be used for window backgrounds, healthbars, etc.
/// </summary>

[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}
