/*
 * Pulses a warning frame sprite between a base colour and red. Play starts a one-second ping-pong
 * tween unless one is already running. Clear stops the tween and restores the base colour.
 */
using UnityEngine;

/// <summary>
/// 警告枠
/// </summary>
public class WarningFrameColor : MonoBehaviour {
	
	/// <summary>
	/// スプライト
	/// </summary>
	public exSprite SpriteObj;
	
	/// <summary>
	/// プレイ中か
	/// </summary>
	private bool m_PlayFlag = false;
	
	/// <summary>
	/// 初期色
	/// </summary>
	private Color m_Color = new Color(1,0,0,0);

	// Use this for initialization
	void Start () 
	{
		m_Color = Common.GetColor(225, 97, 120, 0);
		m_PlayFlag = false;
		Clear(false);
	}
	
	/// <summary>
	/// クリア
	/// </summary>
	public void Clear(bool flag = true)
	{
		// Called with no argument, Clear does nothing unless playing; Start passes false so the
		// base colour is applied even though nothing is playing.
		if (flag && !m_PlayFlag)
		{
			return;
		}
		iTween.Stop (gameObject);
		iTween.Init (gameObject);
		m_PlayFlag = false;
		if (SpriteObj != null)
		{
			SpriteObj.color = m_Color;
		}
	}
	
	/// <summary>
	/// スタート
	/// </summary>
	/// <remarks>すでに再生中だったら何もしない</remarks>
	public void Play()
	{
		if (m_PlayFlag)
		{
			return;
		}
		
		iTween.ValueTo(gameObject,iTween.Hash(
			"from",0F,
			"to",1F,
			"time",1F,
			"looptype",iTween.LoopType.pingPong,
			"onupdate", (System.Action<float>)((c) => {
				SpriteObj.color = Color.Lerp(m_Color, Color.red, c);
			})
		));
		
		m_PlayFlag = true;
	}
}
