using UnityEngine;

/// <summary>
/// Starts a quest session in OnEnter, and its first Update moves on to INIT. On entry it decides
/// tutorial mode, starts the mode's background music, shows the game UI and sets the time limit. It
/// also resets the score, pile and combo counts, builds the quest list for the mode and loads the
/// current quest into the owner.
/// </summary>
public class GameCore_State_QuestInit : State<GameCoreControl>
{
	/// <summary>
	/// The tutorial runs only when triangle mode is entered with the saved tutorial flag unset; the
	/// flag is saved as true at once, so leaving mid-tutorial does not replay it.
	/// </summary>
	public override void OnEnter ()
	{
		//------------
		Owner.NowTutorial = false;
        //-----------
		if ( CustomSaveData.save_field.tutorialFlag == false && Singleton<GameCoreControl>.I.ModeSelect == PieceManager.TYPE.TRIANGLE ){
			//-----------
			Owner.NowTutorial = true;
			//----------
            CustomSaveData.save_field.tutorialFlag = true;
			//----------
            CustomSaveData.Save ();
		}
		//-------
		if ( Owner.ModeSelect == PieceManager.TYPE.TRIANGLE ){
			App.Sound.FadeBGM ( "GAME1" , 1.0f , SoundManager.SOUND_KIND.BGM_00 );
		}
		//---------
		if ( Owner.ModeSelect == PieceManager.TYPE.SQUARE ){
			App.Sound.FadeBGM ( "GAME2" , 1.0f , SoundManager.SOUND_KIND.BGM_00 );
		}
		//---------
		if ( Owner.ModeSelect == PieceManager.TYPE.HEXAGON ){
			App.Sound.FadeBGM ( "GAME3" , 1.0f , SoundManager.SOUND_KIND.BGM_00 );
		}
		//-------
		Owner.UITowerHide ( false );
        // 背景表示.
        Owner.BackGroundVisible();
        // 時間設定.
		Owner.LimitTime = Singleton<GameCoreControl>.I.LimitTimeFix;
		// 必要ならば選択画面をオフ.
		Owner.StageSelectUI.SetActive ( false );
		Owner.GameUI.SetActive ( true );
		Owner.FullEffect.SetActive ( true );
		// スコア・ペイル・コンボ初期化.
		Owner.SetScore ( 0 );
		Owner.SetPileCount ( 0 );
		Owner.SetComboCount ( 0 );
		//---------
		QuestionDataList _data = null;
		//----------
		Singleton<QuestDataControl>.I.QuestConstruct ( Owner.ModeSelect );
		_data = Singleton<QuestDataControl>.I.GetCurrentQuest ( Owner.ModeSelect , Owner.LimitTime );
		//-----------
		if ( !Property.release ){
			Singleton<PieceManager>.I.StageText.text = _data.name;
		}
		//-----------
		Owner.SetData ( _data.questSettingData , _data.pieceData );
	}
	
	public override void OnExit ()
	{
	}
	
	private void Update ()
	{
		Owner.ChangeState ( GameCoreControl.STATE.INIT );
	}
}
