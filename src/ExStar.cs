/*
 * Makes a sprite twinkle by easing its colour back and forth between its starting colour and a
 * copy with raised or lowered alpha. Init caches the sprite and picks a random direction and
 * starting time, so stars placed together don't pulse in step. Update then moves m_Time up to
 * m_TimeMax and back down, lerping the colour each frame.
 */
using UnityEngine;

/// <summary>
/// ex星
/// </summary>
public class ExStar : MonoBehaviour {
	
	/// <summary>
	/// スプライト
	/// </summary>
	private exSprite m_Sprite;
	
	/// <summary>
	/// 時間
	/// </summary>
	private float m_Time;

	/// <summary>
	/// フラグ
	/// </summary>
	private bool m_Returning;

	/// <summary>
	/// 元のアルファ
	/// </summary>
	private Color m_BaseColor = Color.white;
	
	/// <summary>
	/// 変移先のアルファ
	/// </summary>
	private Color m_EndColor = Color.white;
	
	/// <summary>
	/// 最大時間
	/// </summary>
	private float m_TimeMax = 0.5F;
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Init()
	{
		if (m_Sprite != null)
		{
			return;
		}
		
		m_Sprite = GetComponent <exSprite>();
		if (m_Sprite != null)
		{
			m_BaseColor = m_Sprite.color;
			m_EndColor = m_BaseColor;
		}
		
		// Color.white.a is 1, so a base alpha of 0.5 or less is raised by half (0.4 becomes 0.6),
		// and a higher one is halved (0.8 becomes 0.4).
		if (Mathf.Abs (Color.white.a - m_BaseColor.a) >= 0.5F)
		{
			m_EndColor.a = Mathf.Clamp (m_BaseColor.a * 1.5F, 0.0F, 1.0F);
		}
		else
		{
			m_EndColor.a = Mathf.Clamp (m_BaseColor.a * 0.5F, 0.0F, 1.0F);
		}

		if (Random.Range (0, 2) <= 0)
		{
			m_Returning = true;
		}
		else
		{
			m_Returning = false;
		}
		
		m_Time = Random.Range (0.0F, m_TimeMax);
	}
	
	/// <summary>
	/// 開始
	/// </summary>
	private void Start ()
	{
		Init();
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	private void Update ()
	{
		// Init returns at once once the sprite is cached; until a sprite is found, it runs again
		// here every frame.
		Init();
		
		if (m_Sprite == null)
		{
			return;
		}
		
		if (!m_Returning)
		{
			m_Time = Mathf.Clamp (m_Time + Time.deltaTime, 0.0F, m_TimeMax);
			m_Sprite.color = Color.Lerp (m_BaseColor, m_EndColor, m_Time/m_TimeMax);
			
			if (m_Time >= m_TimeMax)
			{
				m_Returning = true;
			}
		}
		else
		{
			m_Time = Mathf.Clamp (m_Time - Time.deltaTime, 0.0F, m_TimeMax);
			m_Sprite.color = Color.Lerp (m_BaseColor, m_EndColor, m_Time/m_TimeMax);

			if (m_Time <= 0.0F)
			{
				m_Returning = false;
			}
		}
	}
}
