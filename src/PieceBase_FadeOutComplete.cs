/*
 * Deactivates the owner on the first Update after entry; the flag, reset in OnEnter, stops
 * repeated SetActive calls.
 */
using UnityEngine;

public class PieceBase_FadeOutComplete : State<PieceBase> {
	bool	m_Deactivated = false;

	public override void OnEnter() {
		m_Deactivated = false;
	}

	public override void OnExit() {
	}

	// Update is called once per frame
	void Update () {
		if ( !m_Deactivated ) {
			m_Deactivated = true;
			Owner.SetActive( false );
		}
	}
}
