/*
 * Shifts the first material's main texture offset sideways by the given amount on each call; Start
 * must run before Scroll.
 */
using UnityEngine;

public class UVScroll : Singleton<UVScroll> {
	
	public float Speed;
	
	private Material m_Material;

	void Start()
	{
		m_Material = renderer.materials[0];
	}
	
	public void Scroll(float scrollX)
	{
		Vector2 pos = m_Material.GetTextureOffset("_MainTex");
		pos.x += scrollX;
		m_Material.SetTextureOffset("_MainTex", pos);
	}
}
