/*
 * Follows the finger each frame while a piece is held. While touching, PieceManager.ApplyDrag
 * updates the drag offset, selection, fold direction, hit piece and target through its ref
 * arguments. The move ends in DRAG_END once ApplyDragPiece accepts the result.
 */
using UnityEngine;

/// <summary>
/// タッチしながら移動しているとき.
/// </summary>
public class GameCore_State_DragMove : State<GameCoreControl>
{
    /// <summary>
    /// 開始時に呼びだされます.
    /// </summary>
    public override void OnEnter ()
    {
        //---------
        Owner.TargetPiece = null;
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
		//------
		Vector3 _pos = Vector3.zero;
		Vector3 _drag = Vector3.zero;
		//----------
		PieceBase _hit = null;
		//----------
		if ( !Common.GetTouchPosition ( ref _pos ) ){
			//---------
			if ( Owner.CurrentSelect.Count == 1 && Owner.CurrentSelect.RotationProgress >= 0.5f ){
				//-------
				if ( Owner.CurrentSelect.GetCurrentStateNo () == PieceBase.STATE.DRAG && Owner.TargetPiece != null ){
					// Only on release with a piece of count 1, rotation progress of at least 0.5,
					// still in its DRAG state and with a target; every other release clears the
					// fold and ends in DRAG_END.
					Owner.ChangeState ( GameCoreControl.STATE.DRAG_GO );
				} else {
					Owner.DragFold = PieceBase.FOLD.NONE;
					Owner.ChangeState ( GameCoreControl.STATE.DRAG_END );
				}
			} else {
				Owner.DragFold = PieceBase.FOLD.NONE;
				Owner.ChangeState ( GameCoreControl.STATE.DRAG_END );
			}
		} else {
			//-------
			if ( Singleton<PieceManager>.I.ApplyDrag ( Owner.TouchPos , ref _drag , ref Owner.CurrentSelect , ref Owner.DragFold , ref _hit , ref Owner.TargetPiece ) ){
				//-------
				if ( Owner.ApplyDragPiece ( _hit , ref _drag , ref _pos ) ){
					Owner.ChangeState ( GameCoreControl.STATE.DRAG_END );
				}
			}
		}
	}
}
