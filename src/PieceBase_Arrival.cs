/*
 * Grows a piece in after a delay. It counts down ArrivalWaitTime and plays the ARRIVAL sound once.
 * Then it lerps the sprite scale from its entry scale to Owner.BaseScale over ArrivalTime and
 * switches to PLAY.
 */
using UnityEngine;

public class PieceBase_Arrival : State<PieceBase> {
	// 待機時間
	float	m_Wait		= 0;
	// スケール戻していく
	float	m_Arrival	= 0;
	float	m_ArrivalBase = 0;
	bool	m_WaitDone	= false;
	Vector3 m_Scale = Vector3.zero; 

	public override void OnEnter() {
		m_Wait			= Owner.ArrivalWaitTime;
		m_Arrival		= Owner.ArrivalTime;
		m_ArrivalBase	= m_Arrival;
		m_WaitDone		= false;
		m_Scale			= Owner.CurrentSprite.transform.localScale;
	}

	public override void OnExit() {
	}

	void Update () {
		if ( !m_WaitDone ) {
			m_Wait -= Time.deltaTime;
			if ( m_Wait <= 0 ) {
				App.Sound.PlaySE ("ARRIVAL");
				m_WaitDone = true;
			}
		} else {
			m_Arrival -= Time.deltaTime;
			if ( m_Arrival <= 0 ) {
				m_Arrival = 0;
			}
			// The ratio falls from 1 to 0, so the scale starts at the entry scale and ends exactly
			// at BaseScale; with ArrivalTime 0.07 and 0.035 left it is halfway.
			Owner.CurrentSprite.transform.localScale = Vector3.Lerp(Owner.BaseScale,m_Scale,m_Arrival / m_ArrivalBase);
			if ( m_Arrival <= 0 ) {
				Owner.ChangeState(PieceBase.STATE.PLAY);
			}
		}
	}
}
