/*
 * Rewinds like the other rewind state but stops at the first faded-out piece. Entries at the front
 * of MoveList that completed a closing rotation are reopened, one per update, while a
 * FADE_OUT_COMPLETE entry at the front sends play back to MAIN and stays in the list. It also
 * waits while any piece is rotating back, falling, opening or fading in. Unlike the other rewind
 * state, it leaves SEPitch unchanged when it finishes.
 */
using UnityEngine;

/// <summary>
/// 巻戻し.
/// </summary>
public class GameCore_State_ReWind2 : State<GameCoreControl>
{
	// ---------------- //

	private int m_RewindCount;

	//---------
	private bool m_Flag;

	/// <summary>
	/// 開始時に呼びだされます.
	/// </summary>
	public override void OnEnter ()
	{
		//-------
		m_RewindCount = 1;
		//-------
		m_Flag = false;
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
				// The count doubles on each update that reaches here, clamped at 25, so durations
				// run 0.1656, 0.1512, 0.1224 and 0.0648 seconds, then 0 raised to this floor of
				// 0.01.
				_duration = 0.01f;
			}
			//--------
			_piece = Owner.MoveList[0];
			//-------
			if ( _piece.GetCurrentStateNo () == PieceBase.STATE.FADE_OUT_COMPLETE ){
				
				Owner.ChangeState ( GameCoreControl.STATE.MAIN );
				return;
				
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
