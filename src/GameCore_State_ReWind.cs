using UnityEngine;

/// <summary>
/// Undoes recorded moves from the front of Owner.MoveList, one at a time. Once the list is empty,
/// it resets the sound pitch and returns to MAIN. Each update first waits while any piece is
/// rotating back, falling, opening or fading in, so a piece is restored only after the previous
/// animation has finished.
/// </summary>
public class GameCore_State_ReWind : State<GameCoreControl>
{
	// ---------------- //

	private int m_RewindCount;

	/// <summary>
	/// 開始時に呼びだされます.
	/// </summary>
	public override void OnEnter ()
	{
		//-------
		m_RewindCount = 1;
	}
	
	/// <summary>
	/// 終了時に呼びだされる処理.
	/// </summary>
	public override void OnExit ()
	{
	}

	/// <summary>
	/// 更新です.
	/// </summary>
	private void Update ()
	{
		// 初期化.
		PieceBase _piece = null;
		//-------
		if ( !CheckPiece () ){
			return;
		}
		//--------
		if ( Owner.MoveList.Count > 0 ){
			//-------
			m_RewindCount = Mathf.Clamp ( m_RewindCount + m_RewindCount , 0 , 25 );
			//----------
			float _duration = 1.0f - ( m_RewindCount / 25f );
			//-------
			_duration *= 0.18f;
			//-------
			if ( _duration <= 0.01f ){
				// The count doubles on each update that gets this far, clamped at 25, which
				// shortens each animation. Counts 2, 4, 8 and 16 give 0.1656, 0.1512, 0.1224 and
				// 0.0648 seconds; 25 gives 0, which this floor raises to 0.01.
				_duration = 0.01f;
			}
			//--------
			_piece = Owner.MoveList[0];
			//-------
			if ( _piece.GetCurrentStateNo () == PieceBase.STATE.FADE_OUT_COMPLETE && _piece.ChangeFadeIn ( _duration ) ){
				//--------
				Owner.SEPitch -= 0.05f;
				//-----------
				int _id = App.Sound.PlaySE ( "PATARI" , -1f , 0f , false );
				// Each restore lowers the pitch by 0.05, so successive sounds descend; an entry
				// leaves the list only when its piece accepted the fade-in or reopen.
				App.Sound.SetPitch ( _id , Owner.SEPitch );
				//--------
				Owner.DeleteMoveList ( _piece );
			} else {
				//--------
				if ( _piece.GetCurrentStateNo () == PieceBase.STATE.ROTATION_CLOSE_COMPLETE && _piece.ChangeRotationOpen ( _duration ) ){
					//--------
					Owner.SEPitch -= 0.05f;
					//-----------
					int _id = App.Sound.PlaySE ( "PATARI" , -1f , 0f , false );
					App.Sound.SetPitch ( _id , Owner.SEPitch );
					//--------
					Owner.DeleteMoveList ( _piece );
				}
			}
		} else {
			//---------
			Owner.SEPitch = 1.0f;
			Owner.ChangeState ( GameCoreControl.STATE.MAIN );
		}
	}
	
	// ------------------- //
	
	/// <summary>
	/// Checks the piece.
	/// </summary>
	/// <returns><c>true</c>, if piece was checked, <c>false</c> otherwise.</returns>
	private bool CheckPiece ()
	{
		//-------
		for ( int i = 0; i < Singleton<PieceManager>.I.PieceList.Count; i++ ){
			//------
			PieceBase.STATE _state = Singleton<PieceManager>.I.PieceList[i].GetCurrentStateNo ();
			//--------
			if ( _state == PieceBase.STATE.ROTATION_BACK ){
				return false;
			}
			//-------
			if ( _state == PieceBase.STATE.FALL ){
				return false;
			}
			//-------
			if ( _state == PieceBase.STATE.ROTATION_OPEN ){
				return false;
			}
			//--------
			if ( _state == PieceBase.STATE.FADE_IN ){
				return false;
			}
		}
		//------------
		return true;
	}
}
