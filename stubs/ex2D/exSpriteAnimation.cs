// Stand-in for the ex2D library: frame animation of an exSprite (no frames here).
using UnityEngine;

/// <summary>
/// Plays named sprite animation clips.
/// </summary>
public class exSpriteAnimation : MonoBehaviour
{
	/// <summary>Starts the clip of that name.</summary>
	public void Play(string name)
	{
	}
}
