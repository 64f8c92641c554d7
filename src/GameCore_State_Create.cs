/*
 * Builds a stage's pieces in a single update. It reads the quest's piece type and kind, picks the
 * piece size and grid dimensions for that type, and asks StageCreateControl to fill Owner.TempList
 * with piece data. It then creates a piece through PieceManager for each entry whose number is
 * valid for the type and kind. Finally it swaps the stage-select UI for the game UI, links the
 * pieces and moves to MAIN. If generation fails, it clears the board and goes to DEBUG_CREATE
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 初期データ生成処理.
/// </summary>
public class GameCore_State_Create : State<GameCoreControl>
{
	/// <summary>
	/// 開始時に呼びだされます.
	/// </summary>
	public override void OnEnter ()
	{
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
		// 初期化.
		Owner.SEPitch = 1.0f;
		//----------
		PieceManager.TYPE _type = Owner.QuestSettingData.SettingType;
		PieceManager.KIND _kind = Owner.QuestSettingData.SettingKind;
		int _xCount = Owner.QuestSettingData.SettingWidth;
		int _yCount = Owner.QuestSettingData.SettingHeight;
		//----------
		float _size = 0f;
		//----------
		if ( _type == PieceManager.TYPE.TRIANGLE ){
			// For triangle, square and hexagon, the fixed grid constants replace the width and
			// height from the quest settings; for any other type the settings' dimensions stay and
			// the size remains 0.
			_size = Singleton<PieceManager>.I.TriangleSize;
			_xCount = PieceManager.TRIANGLE_WIDTH;
			_yCount = PieceManager.TRIANGLE_HEIGHT;
		}
		//----------
		if ( _type == PieceManager.TYPE.SQUARE ){
			_size = Singleton<PieceManager>.I.SquareSize;
			_xCount = PieceManager.SQUARE_WIDTH;
			_yCount = PieceManager.SQUARE_HEIGHT;
		}
		//----------
		if ( _type == PieceManager.TYPE.HEXAGON ){
			_size = Singleton<PieceManager>.I.HexagonSize;
			_xCount = PieceManager.HEXAGON_WIDTH;
			_yCount = PieceManager.HEXAGON_HEIGHT;
		}
		//----------
		Owner.TempList = new List<PieceData> ();
		//----------
		bool _created = Owner.StageCreateControl.Create ( ref Owner.TempList , _type , _kind , _xCount , _yCount , Owner.SettingCount , Owner.SettingMinCount );
		if ( !_created ){
			Owner.Clear ( false );
			Owner.ChangeState ( GameCoreControl.STATE.DEBUG_CREATE );
			return;
		}
		// 生成.
		for ( int i = 0; i < Owner.TempList.Count; i++ ){
			//-------
			if ( !PieceBase.CheckNumber ( _type , _kind , Owner.TempList[i].Number ) ){
				continue;
			}
			//--------
			Singleton<PieceManager>.I.Create ( Owner.TempList[i].Count , Owner.TempList[i].Number , Owner.TempList[i].EnableCount , Owner.TempList[i].BlockNumber , _type , _kind , _xCount , _yCount , _size );
		}
		//-----
		Owner.StageSelectUI.SetActive ( false );
		Owner.GameUI.SetActive ( true );
		Owner.FullEffect.SetActive ( true );
		// つなぎ処理.
		Singleton<PieceManager>.I.ApplyLink ( _type , _xCount , _yCount );
		// 次の状態へ.
		Owner.ChangeState ( GameCoreControl.STATE.MAIN );
	}
}
