/*
 * Scrolls a gauge texture sideways to show the remaining time, and moves the gauge lower for the
 * multi layout.
 */
using UnityEngine;

/// <summary>
/// 残り時間ゲージ
/// </summary>
public class TimeGauge2 : Singleton<TimeGauge2> {

	/// <summary>
	/// 対象とするマテリアル
	/// </summary>
	private Renderer m_Render;
	
	/// <summary>
	/// 制限時間セット
	/// </summary>
	/// <param name="time">時間</param>
	public void SetTime (float time)
	{
		// The offset is half of time's fraction of LimitTimeFix: 30 of 60 gives 0.25, and a full
		// 60 gives 0.5.
		float s = time / Singleton<GameCoreControl>.I.LimitTimeFix;
		s *= 0.5F;
		Vector2 pos = Vector2.zero;
		pos.x = s;
		
		if (m_Render == null)
		{
			m_Render = renderer;
		}
		if (m_Render != null)
		{
			m_Render.material.SetTextureOffset ("_MainTex", pos);
		}
	}
	
	/// <summary>
	/// マルチ用位置変更
	/// </summary>
	/// <param name="multi">マルチならtrue</param>
	public void SetLayout (bool multi)
	{
		if (multi)
		{
			transform.localPosition = new Vector3(0, -115.0F, -20.0F);			
		}
		else
		{
			transform.localPosition = new Vector3(0, -50.0F, -20.0F);
		}
	}
}
