/*
 * Resolves the end of a drag in its first update, and every branch ends in a state change. When
 * the selected piece's count has reached zero, the piece is recorded in the move list and faded
 * out. PieceManager.CheckState then decides between continuing play and finishing the stage, with
 * tutorial finger hints and a sound for each outcome, before returning to DRAG_START. Otherwise
 * the piece either rotates back and play rewinds through REWIND_2, or, if a fold direction is
 * still set, dragging resumes in DRAG_MOVE.
 */
using UnityEngine;

/// <summary>
/// ドラッグした時の終了処理.
/// </summary>
public class GameCore_State_DragEnd : State<GameCoreControl>
{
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

	/// <summary>
	/// 更新です.
	/// </summary>
	private void Update ()
	{
		// ドラッグ個数が0個の場合.
		if ( Owner.CurrentSelect.Count <= 0 ){
			//--------
			Owner.CurrentSelect.SetCount ( 1 , 0 , false );
			// 移動リストに積んでおく.
			Owner.AddMoveList ( Owner.CurrentSelect , null );
			// デストロイ.
			Owner.CurrentSelect.ChangeFadeOut ();
			//--------
			if ( !Singleton<PieceManager>.I.CheckState () ){
				//--------
				Owner.CurrentSelect.PlayEffect ( false );
				//----------
				Owner.ProgressCount = 0;
				//----------
				if ( Owner.NowTutorial && Singleton<GameCoreControl>.I.ModeSelect == PieceManager.TYPE.TRIANGLE ){
					//---
					Owner.FingerControl.Clear ();
					//---
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[18].GetPosition () , 18 );
					// With the call above, these queue the triangle tutorial's guide path of
					// eleven pieces, from 18 through to 14 in this order; PieceDic must contain
					// every one of these numbers or the lookup throws.
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[17].GetPosition () , 17 );
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[11].GetPosition () , 11 );
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[8].GetPosition () , 8 );
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[9].GetPosition () , 9 );
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[3].GetPosition () , 3 );
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[2].GetPosition () , 2 );
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[4].GetPosition () , 4 );
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[7].GetPosition () , 7 );
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[13].GetPosition () , 13 );
					Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[14].GetPosition () , 14 );
					//---
					Owner.FingerControl.Play ();
				}
				//------------
				App.Sound.PlaySE ( "BREAK1" , -1f , 0f , false );
			} else {
				//--------
				Owner.CurrentSelect.PlayEffect ( true );
				//----------
				Owner.PlayFinish ();
				//----------
				if ( Owner.NowTutorial && Singleton<GameCoreControl>.I.ModeSelect == PieceManager.TYPE.TRIANGLE ){
					// Finishing the triangle tutorial board unlocks an achievement at 100 percent
					// progress and drops any remaining finger hints.
					Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement ( "ACHIEVEMENT_ID_PLACEHOLDER" , 100.0f );
					//-------
					Owner.FingerControl.Clear ();
				}
				//------------
				App.Sound.PlaySE ( "BREAK2" , -1f , 0f , false );
			}
			//--------
			Owner.TargetPiece = null;
			Owner.CurrentSelect = null;
			//-----------
			Owner.ChangeState ( GameCoreControl.STATE.DRAG_START );
		} else {
			//-------
			if ( Owner.CurrentSelect.ChangeRotationBack () ){
				//-------
				Owner.TargetPiece = null;
				Owner.CurrentSelect = null;
				//-------
				Owner.ChangeState ( GameCoreControl.STATE.REWIND_2 );
			} else {
				// Reached when the piece did not rotate back: with no fold direction left there is
				// nothing to continue, so it rewinds like the branch above.
				if ( Owner.DragFold == PieceBase.FOLD.NONE ){
					//-------
					Owner.TargetPiece = null;
					Owner.CurrentSelect = null;
					//-------
					Owner.ChangeState ( GameCoreControl.STATE.REWIND_2 );
				} else {
					//-------
					Owner.DragFold = PieceBase.FOLD.NONE;
					Owner.CurrentSelect.ChangeDrag ();
					//-------
					Owner.ChangeState ( GameCoreControl.STATE.DRAG_MOVE );
				}
			}
		}
		//-----------
		Owner.ClearDragPiece();
	}
}
