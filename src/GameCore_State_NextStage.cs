using UnityEngine;

/// <summary>
/// After a half-second pause, ends the finish effect, leaves tutorial mode and advances to the next
/// quest. It then loads that quest's settings and pieces into the owner and re-enters INIT; the
/// timer restarts on each entry.
/// </summary>
public class GameCore_State_NextStage : State<GameCoreControl>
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
        //-----------
        m_Time += Time.deltaTime;
        //-----------
		if ( m_Time >= 0.5f ){
			//----
			Owner.PlayFinishEnd ();
			//------
			Owner.NowTutorial = false;
			Owner.NowGame = true;
			//------
			Singleton<QuestDataControl>.I.AddCurrentQuest ();
			//-----------
			QuestionDataList _data = Singleton<QuestDataControl>.I.GetCurrentQuest ( Owner.ModeSelect , Owner.LimitTime );
			// デバック用.
			if ( !Property.release ){
				// Non-release builds show the quest name on screen.
				Singleton<PieceManager>.I.StageText.text = _data.name;
			}
			//------------
			Owner.SetData ( _data.questSettingData , _data.pieceData );
			Owner.ChangeState ( GameCoreControl.STATE.INIT );
		}
	}
}
