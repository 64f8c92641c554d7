/*
 * Unwinds a fold from the owner's RotationProgress at 3 per second, then restores rotation and
 * returns to PLAY; exit turns shadow receiving back on.
 */
using UnityEngine;

public class PieceBase_RotationBack : State<PieceBase> {
	// 値
	float m_Value		= 0;

	public override void OnEnter () {
		m_Value		= Owner.RotationProgress;
	}
	
	public override void OnExit () {
		Owner.SetReceiveShadow( true );
	}
	
	void Update () {
		m_Value -= Time.deltaTime * 3.0f;
		if ( m_Value <= 0 ) {
			m_Value = 0;
		}
		Owner.SetRotation(Owner.ChangeFold,m_Value);
		if ( m_Value <= 0 ) {
			// 回転を戻す
			Owner.RestoreRotation(false);
			Owner.ChangeState( PieceBase.STATE.PLAY );
		}
	}
}
