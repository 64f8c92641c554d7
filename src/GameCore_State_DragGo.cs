/*
 * Completes a released drag by advancing the selected piece's rotation from where it stopped, at 3
 * per second, so a turn from 0 takes about a third of a second. Once progress reaches 1 and
 * ApplyDragPiece accepts the target, it clears the fold and goes to DRAG_END.
 */
using UnityEngine;

/// <summary>
/// コマがおかれる直前の処理.
/// </summary>
public class GameCore_State_DragGo : State<GameCoreControl>
{
	// ---------------- //

	private float m_Progress;

	private Vector3 m_Position = Vector3.zero;

	/// <summary>
	/// 開始時に呼びだされます.
	/// </summary>
	public override void OnEnter ()
	{
		//-------
		m_Progress = Owner.CurrentSelect.RotationProgress;
		//-------
		m_Position = Owner.TouchPos;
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
		m_Progress += ( Time.deltaTime * 3.0f );
		//------
		Owner.CurrentSelect.SetRotation ( Owner.DragFold , m_Progress );
		//------
		if ( m_Progress >= 1.0f && Owner.ApplyDragPiece ( Owner.TargetPiece , ref m_Position , ref m_Position ) ){
			//-------
			Owner.DragFold = PieceBase.FOLD.NONE;
			//------
			Owner.ChangeState ( GameCoreControl.STATE.DRAG_END );
		}
	}
}
