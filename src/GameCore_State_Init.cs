/*
 * Prepares a round on entry: it clears the board, resets the timer and time gauge to LimitTime,
 * resets the sound pitch and applies the current data. It then moves to MAIN, at once when a game
 * is already running, otherwise after the fade-in completes.
 */
using UnityEngine;

/// <summary>
/// 初期処理.
/// </summary>
public class GameCore_State_Init : State<GameCoreControl>
{
	//----------
	private bool m_RequestFadeIn = true;

	/// <summary>
	/// 開始時に呼びだされます.
	/// </summary>
	public override void OnEnter ()
	{
		//----
		m_RequestFadeIn = true;
		// 初期化.
		Owner.Clear ( false );
		// 時間初期化.
		Owner.SetTime ( Owner.LimitTime );
		//
		Singleton<TimeGauge3>.I.Clear ();
		Singleton<TimeGauge3>.I.SetTime ( Owner.LimitTime );
		// 初期化.
		Owner.SEPitch = 1.0f;
		// データを設定する.
		Owner.ApplyData ();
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
		// 通常時のフローに切り替えない場合のみ.
		if ( Owner.NowGame ){
			Owner.ChangeState ( GameCoreControl.STATE.MAIN );
			return;
		}
		//----------
		if ( !App.UI.CheckFadeOut () ){
			// The flag makes sure FadeIn is requested only once per entry, although Update keeps
			// running until the callback changes state.
			if ( m_RequestFadeIn ){
				m_RequestFadeIn = false;
				App.UI.FadeIn ( ( )=>
				              {
					Owner.ChangeState ( GameCoreControl.STATE.MAIN );
				}, 1.0f );
			}
		}
	}
}
