/*
 * Debug stage picker drawn with immediate-mode GUI. It shows up to three quest buttons starting at
 * m_Index, and pressing one loads that quest's settings and pieces into the owner and goes to
 * INIT. Other buttons open DEBUG_SETTINGS or page through the list by one or by three with
 * wraparound, and UpdateName caches the asset name at the new index. PrevState is NUM while this
 * state is active and DEBUG_SELECT after it exits.
 */
using UnityEngine;

public class GameCore_State_Select : State<GameCoreControl>
{
	//------------
	private int m_Index = 0;
    //---------
    private string m_SelectQuestion = string.Empty;

    public override void OnEnter ()
    {
        //---------
        m_Index = 0;
        //----------
        UpdateName ();
        //-----------
        Owner.PrevState = GameCoreControl.STATE.NUM;
    }

    public override void OnExit ()
    {
        //----------
        Owner.PrevState = GameCoreControl.STATE.DEBUG_SELECT;
    }
    
    // --------------------- //
    
    private void UpdateName ()
    {
        //------
        m_SelectQuestion = Singleton<QuestDataControl>.I.QuestionAroundObj.Param[ m_Index ].QuestionAssetName;
    }
    
    // --------------------- //
    
    private void SelectStage ()
    {
        Owner.ChangeState ( GameCoreControl.STATE.DEBUG_SELECT );
	}

	// --------------------- //

	private void OnGUI ()
	{
		// 3つずつ表示.
		for ( int i = 0; i < 3; i++ ){
			//----------
			if ( i + m_Index >= Singleton<QuestDataControl>.I.QuestionMax ){
				// Stops early on the last page, so with 7 quests and m_Index 6 only one button is
				// drawn.
				break;
			}
			//-------
			if ( GUI.Button ( new Rect ( Screen.width * 0.3f , Screen.height * 0.1f + ( Screen.height * 0.2f ) * i , Screen.width * 0.4f , Screen.height * 0.2f ) , Singleton<QuestDataControl>.I.QuestionAroundObj.Param[ m_Index + i ].QuestionAssetName ) ){
				//----------
				Owner.SetData ( Singleton<QuestDataControl>.I.QuestionAround[ m_Index + i ].questionData.questSettingData , Singleton<QuestDataControl>.I.QuestionAround[ m_Index + i ].questionData.pieceData );
				// Returning right after the state change skips the remaining buttons for this GUI
				// pass.
				Owner.ChangeState ( GameCoreControl.STATE.INIT );
				//-------
				return;
			}
		}
		//-----
		if ( GUI.Button ( new Rect ( 0 , 0 , Screen.width * 0.2f , Screen.height * 0.1f ) , "Settings" ) ){
			Owner.ChangeState ( GameCoreControl.STATE.DEBUG_SETTINGS );
			return;
		}
		// 左3つずつ.
		if ( GUI.Button ( new Rect ( Screen.width * 0.3f , Screen.height * 0.7f , Screen.width * 0.2f , Screen.height * 0.2f ) , "<<" ) ){
			//--------
			m_Index -= 3;
			//-----------
			if ( m_Index < 0 ){
				// Paging back past the start wraps to the last quest, not the last full page: with
				// 10 quests, << from index 1 gives -2 and then 9, which shows one button.
				m_Index = Singleton<QuestDataControl>.I.QuestionMax - 1;
			}
			//-------------
			UpdateName ();
            //------
            return;
		}
		// 左移動.
		if ( GUI.Button ( new Rect ( Screen.width * 0.0f , Screen.height * 0.7f , Screen.width * 0.2f , Screen.height * 0.2f ) , "<" ) ){
			//--------
			m_Index--;
			//-----------
			if ( m_Index < 0 ){
				m_Index = Singleton<QuestDataControl>.I.QuestionMax - 1;
			}
			//-------------
			UpdateName ();
            //------
            return;
		}
		// 右の3つずつ.
		if ( GUI.Button ( new Rect ( Screen.width * 0.5f , Screen.height * 0.7f , Screen.width * 0.2f , Screen.height * 0.2f ) , ">>" ) ){
			//-----
			m_Index += 3;
			//-----
			if ( m_Index >= Singleton<QuestDataControl>.I.QuestionMax ){
				// Forward paging wraps to 0 rather than keeping the remainder: with 10 quests, >>
				// from index 9 gives 12 and then 0.
				m_Index = 0;
			}
			//-------------
			UpdateName ();
            //------
            return;
		}
		// 右移動.
		if ( GUI.Button ( new Rect ( Screen.width * 0.8f , Screen.height * 0.7f , Screen.width * 0.2f , Screen.height * 0.2f ) , ">" ) ){
			//-----
			m_Index++;
			//-----
			if ( m_Index >= Singleton<QuestDataControl>.I.QuestionMax ){
				m_Index = 0;
			}
			//-------------
			UpdateName ();
            //------
            return;
		}
	}
}
