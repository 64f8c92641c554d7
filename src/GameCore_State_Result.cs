/*
 * Applies the time-up handling on entry, then after 1.2 seconds parks the game core in WAIT and
 * switches the application to its RESULT state.
 */
using UnityEngine;

public class GameCore_State_Result : State<GameCoreControl>
{
	//-----------
	private float m_Time;

	/// <summary>
	/// 開始時に呼びだされます.
	/// </summary>
	public override void OnEnter ()
	{
		//------
		m_Time = 0f;
		//----------
		Owner.ApplyTimeUp ();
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
		m_Time += Time.deltaTime;
		//---------
		if ( m_Time >= 1.2f ){
			Owner.ChangeState ( GameCoreControl.STATE.WAIT );
			App.State.Change ( ApplicationManager.STATE.RESULT );
		}
	}
}
