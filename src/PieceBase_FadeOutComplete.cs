using UnityEngine;

/// <summary>
/// The flag makes SetActive(false) run once on the first frame, not every frame.
/// </summary>
public class PieceBase_FadeOutComplete : State<PieceBase> {
	bool	m_Flag = false;

	public override void OnEnter() {
		m_Flag = false;
	}

	public override void OnExit() {
	}

	// Update is called once per frame
	void Update () {
		if ( !m_Flag ) {
			m_Flag = true;
			Owner.SetActive( false );
		}
	}
}
