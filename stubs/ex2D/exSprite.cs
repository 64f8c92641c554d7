// Stand-in for the ex2D library: a sprite drawn from an atlas (no drawing, only its state).
using UnityEngine;

/// <summary>
/// Sprite: tint colour, size and the atlas element it shows.
/// </summary>
public class exSprite : MonoBehaviour
{
	public Color color = Color.white;
	public float height;
	/// <summary>True while the size is set by hand rather than taken from the atlas element.</summary>
	public bool customSize;

	private exAtlas m_Atlas;
	private int m_Index = -1;

	public exAtlas atlas { get { return m_Atlas; } }
	public int index { get { return m_Index; } }

	/// <summary>
	/// Shows element index of atlas (the last argument, ex2D's size check, changes nothing here).
	/// </summary>
	public void SetSprite(exAtlas atlas, int index, bool checkSize)
	{
		m_Atlas = atlas;
		m_Index = index;
	}

	/// <summary>Drawn while enabled and not fully transparent.</summary>
	internal override bool IsScreenShape { get { return enabled && color.a > 0f; } }
}

namespace ex2D
{
}
