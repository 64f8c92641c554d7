using UnityEngine;

/// <summary>
/// Deactivates the folded piece once, on the first frame.
/// </summary>
public class PieceBase_RotationCloseComplete : State<PieceBase> {
	// フラグ
	bool m_Flag = false;

	public override void OnEnter () {
		m_Flag = false;
	}
	
	public override void OnExit () {
	}
	
	void Update () {
		if ( !m_Flag ) {
			m_Flag = true;
			Owner.SetActive( false );
		}
	}
}
