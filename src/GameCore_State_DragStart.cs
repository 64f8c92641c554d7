/*
 * Waits each frame for the next drag. It first checks for a completed board: that goes to
 * NEXT_STAGE, or, in custom mode, clears and rebuilds through DEBUG_CREATE. Otherwise it asks
 * PieceManager for a touched piece. A piece that passes the tutorial lock, is not already in
 * DragPieceList and accepts ChangeDrag becomes the selection, with its touch point stored, and
 * play moves to DRAG_MOVE.
 */
using UnityEngine;

/// <summary>
/// ドラッグの開始判定をする処理.
/// </summary>
public class GameCore_State_DragStart : State<GameCoreControl>
{
	// ------------------- //

    /// <summary>
    /// 開始時に呼びだされます.
    /// </summary>
    public override void OnEnter ()
    {
    }
    
    /// <summary>
    /// 終了時に呼びだされる処理.
    /// </summary>
    public override void OnExit ()
    {
    }
    
    // ------------------ //
    
    /// <summary>
    /// 更新です.
    /// </summary>
    private void Update ()
	{
		// ----------- //
		// クリアしたかどうか.
		if ( Singleton<PieceManager>.I.CheckComplete ( 1 ) ){
			//-----------
			if ( !Singleton<GameCoreControl>.I.CustomFlag ){
				Owner.ChangeState ( GameCoreControl.STATE.NEXT_STAGE );
			} else {
				Owner.Clear ( false );
				Owner.ChangeState ( GameCoreControl.STATE.DEBUG_CREATE );
			}
			//------
			return;
		}
		// ----------- //
		Vector3 _pos = Vector3.zero;
		//---------------
		PieceBase _piece = Singleton<PieceManager>.I.TouchCheck ( ref _pos );
		// タッチがあったかどうか.
		if ( _piece != null ){
			//-------
			if ( Owner.NowTutorial && Singleton<GameCoreControl>.I.ModeSelect == PieceManager.TYPE.TRIANGLE ){
				//--------
				if ( !Owner.FingerControl.CheckLock ( 0 , _piece.Number ) ){
					// During the triangle tutorial, a touch counts only when
					// FingerControl.CheckLock accepts this piece number.
					return;
				}
			}
			//-------
			if ( Owner.DragPieceList.Contains ( _piece ) ){
				return;
			}
			//-------
			if ( !_piece.ChangeDrag () ){
				return;
			}
			//-------
			Owner.TouchPos = _pos;
			//-----------
			Owner.CurrentSelect = _piece;
			Owner.DragPieceList.Add ( Owner.CurrentSelect );
			//-------
			Owner.ChangeState ( GameCoreControl.STATE.DRAG_MOVE );
		}
	}
}
