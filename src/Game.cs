/*
 * Defines the states of two state machines: one owned by GameCoreControl that moves between stage
 * selection, camera moves, fading into a game and a debug settings screen, and one owned by
 * GameController for init, play, pause and result. Each state reaches shared data through Owner
 * and moves on with Owner.ChangeState. Several states have empty enter and exit handlers. The
 * settings state draws an immediate-mode GUI that edits Owner.QuestSettingData and the setting
 * counters, wrapping each value around its range.
 */
using UnityEngine;

// 
// Game State - State of the game section, overall game state machine
// 
//==============================================================================
// Wait State
//==============================================================================
public class GameCore_State_Wait : State<GameCoreControl>
{
	//--------------------------------------------
	/// <summary>
	/// OnEnter event
	/// </summary>
	//--------------------------------------------
	public override void	OnEnter()
	{
	}


	//--------------------------------------------
	/// <summary>
	/// OnExit event
	/// </summary>
	//--------------------------------------------
	public override void	OnExit()
	{
	}

	//--------------------------------------------
	/// <summary>
	/// Update the game core
	/// </summary>
	//--------------------------------------------
	private void Update()
	{
	}
}

//==============================================================================
// Stage Change State
//==============================================================================
public class GameCore_State_StageChange : State<GameCoreControl>
{
	//--------------------------------------------
	/// <summary>
	/// OnEnter event
	/// </summary>
	//--------------------------------------------
	public override void	OnEnter()
	{
		// Starts the camera move on entry; Update below then hands control to stage select.
		Owner.StageCameraMove();
	}

	//--------------------------------------------
	/// <summary>
	/// OnExit event
	/// </summary>
	//--------------------------------------------
	public override void	OnExit()
	{
	}

	//--------------------------------------------
	/// <summary>
	/// Update the game core
	/// </summary>
	//--------------------------------------------
	private void Update()
	{
		// NextMode must be copied before the state change, because ModeSelect is what StageFadeOut
		// later passes to ReqGameStart.
		Owner.ModeSelect = Owner.NextMode;
		Owner.ChangeState(GameCoreControl.STATE.STAGE_SELECT);
	}
}

//==============================================================================
// Fade Out for Stage State
//==============================================================================
public class GameCore_State_StageFadeOut : State<GameCoreControl>
{
	//--------------------------------------------
	/// <summary>
	/// OnEnter event
	/// </summary>
	//--------------------------------------------
	public override void	OnEnter()
	{
		// All the work runs inside the callback handed to FadeOut, not at entry, so the
		// stage-select objects stay up and the game isn't requested until App.UI invokes it.
		App.UI.FadeOut(() =>
		{
			StageSelectUI.I.ControllerEnabled		= true;
			Owner.ToggleStageSelectObjects(false);
			Singleton<Opening>.I.ToggleTutorialFingers(false);
			// Uses ModeSelect as committed by the stage-change state.
			Owner.ReqGameStart(Owner.ModeSelect);
		}, 1.0f);
	}

	//--------------------------------------------
	/// <summary>
	/// OnExit event
	/// </summary>
	//--------------------------------------------
	public override void	OnExit()
	{
	}

	//--------------------------------------------
	/// <summary>
	/// Update the game core
	/// </summary>
	//--------------------------------------------
	void Update()
	{
	}
}

//==============================================================================
// Stage Select State
//==============================================================================
public class GameCore_State_StageSelect : State<GameCoreControl>
{
	/// <summary>
	/// Per-instance guard, so this state object asks for a review at most once even while the saved
	/// reviewFlag stays false.
	/// </summary>
	private bool	m_ReviewFlag	= false;
	//--------------------------------------------
	/// <summary>
	/// OnEnter event
	/// </summary>
	//--------------------------------------------
	public override void	OnEnter()
	{
		// All three must hold: not yet shown by this instance, not flagged in save data, and at
		// least two plays. With NowPlayCount at 1 nothing shows; at 2 the dialog opens.
		if( m_ReviewFlag == false && CustomSaveData.save_field.reviewFlag == false && ApplicationManager.NowPlayCount >= 2 )
		{
			Debug.Log("ShowReviewRewardDialog");
			Singleton<RewardManager>.I.ShowReviewRewardDialog(0, App.UI.GetGameMessage(Message.Game_msg.HINT_REVIEW), null);
			m_ReviewFlag	= true;
		}
		Owner.ToggleStageSelectObjects(true);
		App.Sound.FadeBGM( "STAGE_SELECT", 1.0f, SoundManager.SOUND_KIND.BGM_00 );
	}

	//--------------------------------------------
	/// <summary>
	/// OnExit event
	/// </summary>
	//--------------------------------------------
	public override void	OnExit()
	{
	}

	//--------------------------------------------
	/// <summary>
	/// Update the game core
	/// </summary>
	//--------------------------------------------
	void Update()
	{
		// Escape is ignored while Owner.EscapeLock is set; the exit sound plays only if GotoTitle
		// reports success.
		if (Common.IsEscapeDown() && !Owner.EscapeLock)
		{
			if ( GameController.I.GotoTitle() )
			{
				App.Sound.PlaySE("OUT", -1.0f );
			}
		}
	}
}

//==============================================================================
// Setting State
//==============================================================================
public class GameCore_State_Settings : State<GameCoreControl>
{
	//--------------------------------------------
	/// <summary>
	/// OnEnter event
	/// </summary>
	//--------------------------------------------
	public override void	OnEnter()
	{
		// PrevState holds NUM while this state runs and DEBUG_SETTINGS after it exits.
		Owner.PrevState = GameCoreControl.STATE.NUM;
	}

	//--------------------------------------------
	/// <summary>
	/// OnExit event
	/// </summary>
	//--------------------------------------------
	public override void	OnExit()
	{
		Owner.PrevState = GameCoreControl.STATE.DEBUG_SETTINGS;
	}

	//--------------------------------------------
	/// <summary>
	/// OnGUI event
	/// </summary>
	//--------------------------------------------
	void OnGUI()
	{
		// SELECT writes the width and height for the current type through ApplyLength before
		// leaving, so the next state sees dimensions that match the type.
		if (GUI.Button(new Rect(0, 0, Screen.width * 0.2f, Screen.height * 0.1f), "SELECT"))
		{
			ApplyLength();
			Owner.ChangeState(GameCoreControl.STATE.DEBUG_SELECT);
			return;
		}

		if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.5f, Screen.width * 0.2f, Screen.height * 0.2f), "<<"))
		{
			// Steps the kind back one; going below zero wraps to KIND_21. For example, from
			// integer 0 the subtraction gives -1, which becomes KIND_21.
			Owner.QuestSettingData.SettingKind = (PieceManager.KIND)((int)Owner.QuestSettingData.SettingKind - 1);
			if ((int)Owner.QuestSettingData.SettingKind < 0)
			{
				Owner.QuestSettingData.SettingKind = PieceManager.KIND.KIND_21;
			}
			return;
		}

		if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.5f, Screen.width * 0.2f, Screen.height * 0.2f), ">>"))
		{
			// Steps forward; reaching the NUM count wraps back to KIND_01.
			Owner.QuestSettingData.SettingKind = (PieceManager.KIND)((int)Owner.QuestSettingData.SettingKind + 1);
			if ((int)Owner.QuestSettingData.SettingKind >= (int)PieceManager.KIND.NUM)
			{
				Owner.QuestSettingData.SettingKind = PieceManager.KIND.KIND_01;
			}
			return;
		}

		// The label button shows the current kind and steps it forward the same way as ">>".
		if (GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.5f, Screen.width * 0.4f, Screen.height * 0.2f), "KIND:" + Owner.QuestSettingData.SettingKind))
		{
			Owner.QuestSettingData.SettingKind = (PieceManager.KIND)((int)Owner.QuestSettingData.SettingKind + 1);
			if ((int)Owner.QuestSettingData.SettingKind >= (int)PieceManager.KIND.NUM)
			{
				Owner.QuestSettingData.SettingKind = PieceManager.KIND.KIND_01;
			}
			return;
		}

		if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.7f, Screen.width * 0.2f, Screen.height * 0.2f), "<<"))
		{
			// Wraps below zero to HEXAGON. This handler has no return, so later buttons are still
			// drawn and checked in the same pass.
			Owner.QuestSettingData.SettingType = (PieceManager.TYPE)((int)Owner.QuestSettingData.SettingType - 1);
			if ((int)Owner.QuestSettingData.SettingType < 0)
			{
				Owner.QuestSettingData.SettingType = PieceManager.TYPE.HEXAGON;
			}
		}

		if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.7f, Screen.width * 0.2f, Screen.height * 0.2f), ">>"))
		{
			// Reaching TYPE.NUM wraps back to TRIANGLE.
			Owner.QuestSettingData.SettingType = (PieceManager.TYPE)((int)Owner.QuestSettingData.SettingType + 1);
			if ((int)Owner.QuestSettingData.SettingType >= (int)PieceManager.TYPE.NUM)
			{
				Owner.QuestSettingData.SettingType = PieceManager.TYPE.TRIANGLE;
			}
			return;
		}

		if (GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.7f, Screen.width * 0.4f, Screen.height * 0.2f), "TYPE:" + Owner.QuestSettingData.SettingType))
		{
			// Besides stepping the type, this rebuilds the board: size and dimensions for the new
			// type are set first so ApplyData sees them, then the core restarts at INIT.
			Owner.QuestSettingData.SettingType = (PieceManager.TYPE)((int)Owner.QuestSettingData.SettingType + 1);
			if ((int)Owner.QuestSettingData.SettingType >= (int)PieceManager.TYPE.NUM)
			{
				Owner.QuestSettingData.SettingType = PieceManager.TYPE.TRIANGLE;
			}
			Owner.SettingSize = Singleton<PieceManager>.I.GetSize(Owner.QuestSettingData.SettingType);
			ApplyLength();
			Owner.ApplyData();
			Owner.ChangeState(GameCoreControl.STATE.INIT);
			return;
		}

		if (GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.1f, Screen.width * 0.4f, Screen.height * 0.2f), "START"))
		{
			// Dimensions are applied before DEBUG_CREATE so creation uses the current type's width
			// and height.
			ApplyLength();
			Owner.ChangeState(GameCoreControl.STATE.DEBUG_CREATE);
			return;
		}

		if (GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.3f, Screen.width * 0.4f, Screen.height * 0.1f), "Set Point:" + Owner.SettingCount))
		{
			// Cycles 1 to 6: from 6 the increment gives 7, which resets to 1.
			Owner.SettingCount++;
			if (Owner.SettingCount > 6)
			{
				Owner.SettingCount = 1;
			}
			return;
		}

		if (GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.4f, Screen.width * 0.4f, Screen.height * 0.1f), "Min Path Count:" + Owner.SettingMinCount))
		{
			// Cycles 1 to 10 the same way: 10 becomes 11, then 1.
			Owner.SettingMinCount++;
			if (Owner.SettingMinCount > 10)
			{
				Owner.SettingMinCount = 1;
			}
			return;
		}
	}

	//--------------------------------------------
	/// <summary>
	/// Setup length based on selected type
	/// </summary>
	//--------------------------------------------
	private void ApplyLength()
	{
		// Three separate checks copy the PieceManager constants for the matching type; a type
		// matching none leaves width and height unchanged.
		if (Owner.QuestSettingData.SettingType == PieceManager.TYPE.TRIANGLE)
		{
			Owner.QuestSettingData.SettingWidth		= PieceManager.TRIANGLE_WIDTH;
			Owner.QuestSettingData.SettingHeight	= PieceManager.TRIANGLE_HEIGHT;
		}

		if (Owner.QuestSettingData.SettingType == PieceManager.TYPE.SQUARE)
		{
			Owner.QuestSettingData.SettingWidth		= PieceManager.SQUARE_WIDTH;
			Owner.QuestSettingData.SettingHeight	= PieceManager.SQUARE_HEIGHT;
		}

		if (Owner.QuestSettingData.SettingType == PieceManager.TYPE.HEXAGON)
		{
			Owner.QuestSettingData.SettingWidth = PieceManager.HEXAGON_WIDTH;
			Owner.QuestSettingData.SettingHeight = PieceManager.HEXAGON_HEIGHT;
		}
	}
}

//==============================================================================
// Game Wait State
//==============================================================================
public class Game_State_Wait : State<GameController>
{
	//--------------------------------------------
	/// <summary>
	/// OnEnter event
	/// </summary>
	//--------------------------------------------
	public override void	OnEnter()
	{
	}

	//--------------------------------------------
	/// <summary>
	/// OnExit event
	/// </summary>
	//--------------------------------------------
	public override void	OnExit()
	{
	}
}

//==============================================================================
// Game Init State
//==============================================================================
public class Game_State_Init : State<GameController>
{
	//--------------------------------------------
	/// <summary>
	/// OnEnter event
	/// </summary>
	//--------------------------------------------
	public override void	OnEnter()
	{
		// Init changes to GAME inside its own OnEnter, so it lasts only for the StartGame call.
		Owner.StartGame();
		Owner.ChangeState(GameController.STATE.GAME);
	}

	//--------------------------------------------
	/// <summary>
	/// OnExit event
	/// </summary>
	//--------------------------------------------
	public override void	OnExit()
	{
	}
}

//==============================================================================
// Game Playing State
//==============================================================================
public class Game_State_Game : State<GameController>
{
	//--------------------------------------------
	/// <summary>
	/// OnEnter event
	/// </summary>
	//--------------------------------------------
	public override void	OnEnter()
	{
	}

	//--------------------------------------------
	/// <summary>
	/// OnExit event
	/// </summary>
	//--------------------------------------------
	public override void	OnExit()
	{
	}
}

//==============================================================================
// Game Pause State
//==============================================================================
public class Game_State_Pause : State<GameController>
{
	//--------------------------------------------
	/// <summary>
	/// OnEnter event
	/// </summary>
	//--------------------------------------------
	public override void	OnEnter()
	{
		base.OnEnter();
	}
}

//==============================================================================
// Game Result State
//==============================================================================
public class Game_State_Result : State<GameController>
{
	//--------------------------------------------
	/// <summary>
	/// OnEnter event
	/// </summary>
	//--------------------------------------------
	public override void	OnEnter()
	{
	}

	//--------------------------------------------
	/// <summary>
	/// OnExit event
	/// </summary>
	//--------------------------------------------
	public override void	OnExit()
	{
	}
}
