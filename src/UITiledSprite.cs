/*
 * Derives from UISlicedSprite, but overrides type once more to always return Tiled.
 */
using UnityEngine;

/// <summary>
/// Same as the sliced sprite, but the border is used to tile the sprite inside it, rather than stretch it.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	public override Type type { get { return Type.Tiled; } }
}
