/*
 * Deactivates the owner on the first Update after entry; the flag, reset in OnEnter, stops
 * repeated SetActive calls.
 */
using UnityEngine;

public class PieceBase_RotationCloseComplete : State<PieceBase> {
	// フラグ
	bool m_Deactivated = false;

	public override void OnEnter () {
		m_Deactivated = false;
	}
	
	public override void OnExit () {
	}
	
	void Update () {
		if ( !m_Deactivated ) {
			m_Deactivated = true;
			Owner.SetActive( false );
		}
	}
}
