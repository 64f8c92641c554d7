/*
 * Idle state that waits until PieceManager.CheckArrival returns false, then hands control to
 * DRAG_START. Whether all pieces had arrived is sampled once on entry. In the triangle tutorial,
 * that flag adds five finger-guide positions (pieces 10, 12, 15, 21 and 20) before the guide
 * plays.
 */
using UnityEngine;

/// <summary>
/// フリー状態
/// 操作を受け付けている状態
/// </summary>
public class GameCore_State_Main : State<GameCoreControl>
{
	//-----------
	private bool m_AllArrived;

	/// <summary>
	/// 開始時に呼びだされます.
	/// </summary>
	public override void OnEnter ()
	{
		//------
		m_AllArrived = Singleton<PieceManager>.I.AllArrival ();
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
		// 全てのコマが到着した.
		if ( !Singleton<PieceManager>.I.CheckArrival () ){
			// チュートリアルの場合.
			if ( Owner.NowTutorial && m_AllArrived && Singleton<GameCoreControl>.I.ModeSelect == PieceManager.TYPE.TRIANGLE ){
				//--------
				Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[10].GetPosition () , 10 );
				// Like the calls around it, this reads PieceDic directly, so the tutorial layout
				// must contain this piece number.
				Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[12].GetPosition () , 12 );
				Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[15].GetPosition () , 15 );
				Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[21].GetPosition () , 21 );
				Owner.FingerControl.AddPosition ( Singleton<PieceManager>.I.PieceDic[20].GetPosition () , 20 );
				//--------
				Owner.FingerControl.Play ();
			}
			Owner.ChangeState ( GameCoreControl.STATE.DRAG_START );
		}
	}
}
