/*
 * Forces the sprite's alpha to the public Alpha value at start and every frame while keeping its
 * red, green and blue, so changes to Alpha show on the next frame.
 */
using UnityEngine;

public class SpriteAnimAlpha : MonoBehaviour {
	
	// Work
	private exSprite m_Sprite;
	
	// Property
	public float Alpha;
	
	// Use this for initialization
	void Start () 
	{
		m_Sprite = GetComponent<exSprite>();
		m_Sprite.color = new Color(m_Sprite.color.r,m_Sprite.color.g,m_Sprite.color.b,Alpha);
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_Sprite.color = new Color(m_Sprite.color.r,m_Sprite.color.g,m_Sprite.color.b,Alpha);
	}
}
