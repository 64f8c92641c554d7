using UnityEngine;

/// <summary>
/// Waits half a second after completion, then moves on to the next stage.
/// </summary>
public class GameCore_State_Complete : State<GameCoreControl>
{
	private float m_WaitTime = 0f;

	/// <summary>
	/// Raises the enter event.
	/// </summary>
	public override void OnEnter ()
	{
		//-------
		m_WaitTime = 0f;
	}
	
	/// <summary>
	/// Raises the exit event.
	/// </summary>
	public override void OnExit ()
	{
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update ()
	{
		// Accumulates real frame time, so the delay does not depend on frame rate.
		m_WaitTime += Time.deltaTime;
		if ( m_WaitTime >= 0.5f ){
			m_WaitTime = 0f;
			Owner.ChangeState ( GameCoreControl.STATE.NEXT_STAGE );
		}
	}
}
