/*
 * Sways a tree back and forth about its z axis, with a random amplitude and period so that nearby
 * trees drift out of step.
 */
using UnityEngine;

/// <summary>
/// 木のゆらゆら
/// </summary>
public class WoodShake : MonoBehaviour {

	/// <summary>
	/// 振る幅
	/// </summary>
	private float m_AngleMax = 1.0F;

	/// <summary>
	/// 振るスピード
	/// </summary>
	private float m_Speed = 1.0F;

	/// <summary>
	/// キャッシュ変数
	/// </summary>
	private Transform m_Trans;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start ()
	{
		m_Trans = transform;
		m_AngleMax = Random.Range (1.5F, 3.0F);
		m_Speed = Random.Range (2.0F, 4.0F);

		iTween.ValueTo(gameObject,iTween.Hash(
			"from",0F,
			"to",1F,
			"time",m_Speed,
			"easeType", iTween.EaseType.linear,
			"looptype",iTween.LoopType.pingPong,
			"onupdate", (System.Action<float>)((c) => {
				// The angle is m_AngleMax·(2c−1): with an amplitude of 2, c values of 0, 0.5 and 1
				// give −2, 0 and 2 degrees.
				m_Trans.localRotation = Quaternion.Euler (0, 0, m_AngleMax*2*c-m_AngleMax*1.0F);
			}),
			"oncomplete", (System.Action)(() => {
			})
		));
	}
}
