using UnityEngine;

/// <summary>
/// On its first update, clears the board and restarts play: it rebuilds through DEBUG_CREATE in
/// custom mode and advances through NEXT_STAGE otherwise.
/// </summary>
public class GameCore_State_RetryStart : State<GameCoreControl>
{
	// --------------------//

	public override void OnEnter ()
	{
		//-------
		m_Time = 0f;
	}
	
	public override void OnExit ()
	{
	}
	
	// --------------------- //

	private float m_Time;

	private void Update ()
	{
		// ----------- //
		Owner.Clear ( false );
		// ----------- //
		if ( Singleton<GameCoreControl>.I.CustomFlag ){
			Owner.ChangeState ( GameCoreControl.STATE.DEBUG_CREATE );
		} else {
			Owner.ChangeState ( GameCoreControl.STATE.NEXT_STAGE );
		}
	}
}
