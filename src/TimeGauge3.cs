/*
 * Shows the remaining time as a whole number on a sprite font, and plays a short flip at each
 * nonzero multiple of ten seconds. PataAnim tweens a value over 0.1 seconds that rotates Pata3 and
 * fades the digits. Clear restores the resting rotation, positions and black text.
 */
using UnityEngine;

/// <summary>
/// 残り時間ゲージ
/// </summary>
public class TimeGauge3 : Singleton<TimeGauge3> {

	public GameObject Pata;
	public GameObject Pata2;
	public GameObject Pata22;
	public GameObject Pata3;
	public exSpriteFont font;
	
	private bool flag = false;

	void Start()
	{
		Clear();
	}
	
	private int m_AnimCount = 0;
	private bool m_AnimFlag = false;
	
	public void Clear()
	{
		m_AnimFlag = false;
		m_AnimCount = 0;
		font.topColor = Color.black;
		font.botColor = Color.black;
		Pata3.transform.localRotation = Quaternion.Euler(0, 0, 0);
		Pata2.transform.localPosition = new Vector3(0,0,25);
		Pata22.transform.localPosition = new Vector3(0,0,25);
		iTween.Stop (gameObject);
		iTween.Init (gameObject);
	}
	
	/// <summary>
	/// 制限時間セット
	/// </summary>
	/// <param name="time">時間</param>
	public void SetTime (float time)
	{
		// m_AnimCount holds the last mark, so for calls at 20.9, 20.5 and 20.1 only the first
		// animates.
		if ((int)time % 10 == 0 && (int)time != 0 && m_AnimCount != (int)time)
		{
			PataAnim();
			
			m_AnimFlag = true;
			m_AnimCount = (int)time;
		}

		if (m_AnimFlag)
		{
			PataAnim();
			m_AnimFlag = false;
		}
		font.text = ((int)time).ToString();
	}
	
	private void PataAnim()
	{
		float from = 0;
		float to = 0;
		if (flag)
		{
			from = 0;
			to = 1;
		}
		else
		{
			from = 1;
			to = 0;
		}
		
		iTween.ValueTo(gameObject,iTween.Hash(
			"from", from,
			"to", to,
			"time", 0.1F, 
			"looptype", iTween.LoopType.none,
			"onupdate", (System.Action<float>)((c) => {
				Pata3.transform.localRotation = Quaternion.Euler(-180*c, 0, 0);
				
				Color col = Color.black;
				if(flag)
				{
					// Alpha is 1−2c clamped: fully opaque at c 0, fully transparent from c 0.5 on.
					col.a =Mathf.Clamp(1-c*2, 0, 1);
					font.topColor = col;
					font.botColor = col;
				}
				else
				{
					col.a =Mathf.Clamp(1-c*2, 0, 1);
					font.topColor = col;
					font.botColor = col;
				}
			}),
			"oncomplete", (System.Action)(() => {
						// Each finished tween toggles flag, so successive flips alternate between
						// running 1 to 0 and 0 to 1.
						if (!flag)
						{
							flag = true;
						}
						else
						{
							flag = false;
						}
			})
		));
	}
}
