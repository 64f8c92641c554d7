// Stand-in for the ex2D library: frame animation of an exSprite (no frames here, only the clip name).
using UnityEngine;

/// <summary>
/// Plays named sprite animation clips.
/// </summary>
public class exSpriteAnimation : MonoBehaviour
{
	private string m_Playing;

	/// <summary>Starts the clip of that name.</summary>
	public void Play(string name)
	{
		m_Playing = name;
	}
}
