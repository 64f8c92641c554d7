/*
 * Runs one play session through a state machine. StateInit registers a handler class for each
 * STATE and resets everything. GameStart then hands control to stage select, or to the debug
 * settings states when CustomFlag is set, and the request methods switch state only when the
 * current state allows it. While a drag or rewind state is active, Update counts the limit time
 * down and forces RESULT at zero. ApplyDragPiece links pieces and records each finished one in a
 * newest-first move list, which DeleteMoveList can undo one entry at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCoreControl : Singleton<GameCoreControl>
{
	/// <summary>
	/// Every value except NUM is bound to a handler class in StateInit; NUM has no handler and is
	/// used here as the starting value of PrevState.
	/// </summary>
	public enum STATE
	{
		DEBUG_SETTINGS,
		DEBUG_SELECT,
		DEBUG_CREATE,
		WAIT,
		STAGE_SELECT,
		STAGE_CHANGE,
		STAGE_FADE_OUT,
		QUEST_INIT,
		INIT,
		MAIN,
		DRAG_START,
		DRAG_MOVE,
		DRAG_END,
		DRAG_GO,
		RETRY_START,
		REWIND,
		REWIND_2,
		COMPLETE,
		NEXT_STAGE,
		RESULT,
		NUM,
	}
	public bool CustomFlag;
	/// <summary>
	/// Upper bound of the remaining time: SetTime and AddTime clamp into 0..LimitTimeFix, and
	/// SetTimeText gives TimeGauge LimitTimeFix minus the remaining time as elapsed time.
	/// </summary>
	public float LimitTimeFix = 60.0f;
	/// <summary>
	/// Starting fold handed by reference to CheckLink in ApplyDragPiece; Clear resets it to NONE.
	/// </summary>
	public PieceBase.FOLD DragFold = PieceBase.FOLD.NONE;
	public STATE PrevState = STATE.NUM;
	/// <summary>
	/// Piece type being played; it picks the background set in BackGroundVisible and the quest that
	/// Restart builds.
	/// </summary>
	public PieceManager.TYPE ModeSelect = PieceManager.TYPE.HEXAGON;
	/// <summary>
	/// Destination chosen by ReqStageChange; StageCameraMove casts it to an index, so its value
	/// must be 0, 1 or 2.
	/// </summary>
	public PieceManager.TYPE NextMode = PieceManager.TYPE.HEXAGON;
	public static InputEditor InputStream = new InputEditor();
	public int SettingCount
	{
		get { return m_SettingCount; }
		set { m_SettingCount = value; }
	}

	public int SettingMinCount
	{
		get { return m_SettingMinCount; }
		set { m_SettingMinCount = value; }
	}

	public float SettingSize
	{
		get { return m_SettingSize; }
		set { m_SettingSize = value; }
	}

	public QuestionDataList.QuestSettingData QuestSettingData
	{
		get { return m_QuestSettingData; }
	}

	public float SEPitch
	{
		get { return m_Pitch; }
		set { m_Pitch = value; }
	}

	public StageCreate StageCreateControl
	{
		get { return m_StageCreate; }
	}
	public List<PieceBase> DragPieceList
	{
		get { return m_DragPieceList; }
	}
	public List<PieceBase> MoveList
	{
		get { return m_MoveList; }
	}
	public Vector3 TouchPos
	{
		get { return m_TouchPos; }
		set { m_TouchPos = value; }
	}
	public float LimitTime
	{
		get { return m_LimitTime; }
		set { m_LimitTime = value; }
	}
	public int PileCount
	{
		get { return m_PileCount; }
	}
	public int ScoreCount
	{
		get { return m_Score; }
	}
	public int ProgressCount
	{
		get { return m_ProgressCount; }
		set { m_ProgressCount = value; }
	}

	/// <summary>
	/// Pieces in the current drag; ApplyDragPiece refuses any piece already listed here.
	/// </summary>
	private List<PieceBase> m_DragPieceList = new List<PieceBase>();
	/// <summary>
	/// Finished pieces, newest first because AddMoveList inserts at index 0.
	/// </summary>
	private List<PieceBase> m_MoveList = new List<PieceBase>();

	private StageCreate m_StageCreate = new StageCreate();
	private QuestionDataList.QuestSettingData m_QuestSettingData = new QuestionDataList.QuestSettingData();
	private List<QuestionDataList.PieceData> m_QuestPieceData = new List<QuestionDataList.PieceData>();
	
	private int m_SettingCount = 3;
	private int m_SettingMinCount = 1;
	private float m_SettingSize;
	private float m_Pitch = 1.0f;

	private Vector3 m_TouchPos = Vector3.zero;

	/// <summary>
	/// Shown in PileText; AddMoveList and DeleteMoveList move it by one and Clear(true) zeroes it.
	/// </summary>
	private int m_PileCount = 0;
	private int m_Score = 0;
	private int m_ComboCount = 0;
	//zeroになると終了
	private float m_LimitTime;

	/// <summary>
	/// 背景
	/// </summary>
	private GameObject m_BackGroundObject;

	public GameObject GameUI;

	public GameObject StageSelectUI;

	public Camera StageCamera;

	public GameUI UICameraObj;

	public Player PlayerControl;
	public exSpriteFont PileText;
	public exSpriteFont TimeText;
	public TimeGauge2 TimeGauge;

	/// <summary>
	/// リトライ等に使用
	/// </summary>
	public List<PieceData> TempList;

	public PieceBase CurrentSelect;
	public PieceBase TargetPiece;

	public GameObject TimeUpEffect;

	/// <summary>
	/// UI枠背景
	/// </summary>
	public GameObject[] UITowerBack;
	/// <summary>
	/// 背景タワー（三角）
	/// </summary>
	public GameObject[] TriangleBack;
	/// <summary>
	/// 背景タワー（四角）
	/// </summary>
	public GameObject[] SquareBack;
	/// <summary>
	/// 背景タワー（六角）
	/// </summary>
	public GameObject[] HexagonBack;
	/// <summary>
	/// 背景タワー（木ぎれ）
	/// </summary>
	public GameObject WoodObject;

	public WarningFrameColor[] WarnningFrame;

	public TowerSteps[] TowerSteps;

	public Bird[] Birds;

	public bool NowGame;

	public TutorialFinger FingerControl;
	public bool NowTutorial = false;

	public bool EscapeLock = false;

	public GameObject FullEffect;
	/// <summary>
	/// Holds the handler registered for each STATE; ChangeState and GetCurrentStateNo both go
	/// through it.
	/// </summary>
	private StateManager<STATE, GameCoreControl> m_StateManager = new StateManager<STATE, GameCoreControl>();
	/// <summary>
	/// Pieces added to the move list since the last Clear; DeleteMoveList floors it at 0.
	/// </summary>
	private int m_ProgressCount;
	public exSprite FilterBlack;
	
	[SerializeField]
	public void ChangeState(STATE state)
	{
		m_StateManager.Change(state);
	}

	public STATE GetCurrentStateNo()
	{
		return m_StateManager.CurrentStateNo;
	}

	/// <summary>
	/// Hides overlays, the tutorial finger and the tower backgrounds, then registers each handler
	/// against this instance. The registrations come before Clear(true) because Clear(true) ends by
	/// switching to WAIT.
	/// </summary>
	public void StateInit()
	{

		FullEffect.SetActive(false);
		FilterBlack.enabled = false;

		FingerControl.Clear();

		BackGroundHide();

		m_StateManager.AddState(STATE.DEBUG_SETTINGS, typeof(GameCore_State_Settings), this);
		m_StateManager.AddState(STATE.DEBUG_SELECT, typeof(GameCore_State_Select), this);
		m_StateManager.AddState(STATE.DEBUG_CREATE, typeof(GameCore_State_Create), this);
		m_StateManager.AddState(STATE.WAIT, typeof(GameCore_State_Wait), this);
		m_StateManager.AddState(STATE.STAGE_SELECT, typeof(GameCore_State_StageSelect), this);
		m_StateManager.AddState(STATE.STAGE_CHANGE, typeof(GameCore_State_StageChange), this);
		m_StateManager.AddState(STATE.STAGE_FADE_OUT, typeof(GameCore_State_StageFadeOut), this);
		m_StateManager.AddState(STATE.QUEST_INIT, typeof(GameCore_State_QuestInit), this);
		m_StateManager.AddState(STATE.INIT, typeof(GameCore_State_Init), this);
		m_StateManager.AddState(STATE.MAIN, typeof(GameCore_State_Main), this);
		m_StateManager.AddState(STATE.DRAG_START, typeof(GameCore_State_DragStart), this);
		m_StateManager.AddState(STATE.DRAG_MOVE, typeof(GameCore_State_DragMove), this);
		m_StateManager.AddState(STATE.DRAG_END, typeof(GameCore_State_DragEnd), this);
		m_StateManager.AddState(STATE.DRAG_GO, typeof(GameCore_State_DragGo), this);
		m_StateManager.AddState(STATE.RETRY_START, typeof(GameCore_State_RetryStart), this);
		m_StateManager.AddState(STATE.REWIND, typeof(GameCore_State_ReWind), this);
		m_StateManager.AddState(STATE.REWIND_2, typeof(GameCore_State_ReWind2), this);
		m_StateManager.AddState(STATE.COMPLETE, typeof(GameCore_State_Complete), this);
		m_StateManager.AddState(STATE.NEXT_STAGE, typeof(GameCore_State_NextStage), this);
		m_StateManager.AddState(STATE.RESULT, typeof(GameCore_State_Result), this);

		Clear(true);
	}

	/// <summary>
	/// visible goes straight to SetActive, so true shows the UI tower frames and the wood object
	/// and false hides them.
	/// </summary>
	public void UITowerHide(bool visible)
	{
		for (int i = 0; i < UITowerBack.Length; ++i )
		{
			UITowerBack[i].SetActive(visible);
		}
		WoodObject.SetActive(visible);
	}

	/// <summary>
	/// Deactivates every tower background prefab and lines each set up under the x of its UI frame,
	/// at y 0 and z 1: triangle under UITowerBack[0], square under [1], hexagon under [2].
	/// </summary>
	public void BackGroundHide()
	{
		//背景非表示
		for (int i = 0; i < this.TriangleBack.Length; ++i)
		{
			this.TriangleBack[i].SetActive(false);
			this.TriangleBack[i].transform.position = new Vector3(UITowerBack[0].transform.position.x, 0, 1);
		}
		for (int i = 0; i < this.SquareBack.Length; ++i)
		{
			this.SquareBack[i].SetActive(false);
			this.SquareBack[i].transform.position = new Vector3(UITowerBack[1].transform.position.x, 0, 1);
		}
		for (int i = 0; i < this.HexagonBack.Length; ++i)
		{
			this.HexagonBack[i].SetActive(false);
			this.HexagonBack[i].transform.position = new Vector3(UITowerBack[2].transform.position.x, 0, 1);
		}
	}

	/// <summary>
	/// Keeps a single background instance. The old clone is destroyed, and one prefab from the set
	/// matching ModeSelect is cloned, moved with all its children to the InGameBack layer, parented
	/// under this object and activated.
	/// </summary>
	public void BackGroundVisible()
	{
		if (this.m_BackGroundObject != null)
		{
			Destroy(this.m_BackGroundObject);
		}

		//種類によって背景を変化
		if (this.ModeSelect == PieceManager.TYPE.TRIANGLE)
		{
			//pieceTypeに合わせた背景
			float rate = Mathf.Clamp01(CustomSaveData.save_field.triangleTotalScore * 1.0f / this.TowerSteps[0].MaxPataCount);
			// The saved total score over MaxPataCount, clamped to 0..1 and scaled to the last
			// index, picks the prefab; the 1.0f factor forces float division. Example: score 50,
			// MaxPataCount 200 and five prefabs give 0.25 * 4 = 1, so TriangleBack[1]; any score
			// at or above MaxPataCount picks the last prefab.
			int stage = Mathf.RoundToInt(rate * (this.TriangleBack.Length - 1));
			this.m_BackGroundObject = Instantiate(this.TriangleBack[stage],
																	Vector3.zero, Quaternion.identity) as GameObject;
		}
		if (this.ModeSelect == PieceManager.TYPE.SQUARE)
		{
			//pieceTypeに合わせた背景
			float rate = Mathf.Clamp01(CustomSaveData.save_field.squareTotalScore * 1.0f / this.TowerSteps[1].MaxPataCount);
			// Same mapping with the square score and TowerSteps[1].
			int stage = Mathf.RoundToInt(rate * (this.SquareBack.Length - 1));
			this.m_BackGroundObject = Instantiate(this.SquareBack[stage],
																	Vector3.zero, Quaternion.identity) as GameObject;
		}
		if (this.ModeSelect == PieceManager.TYPE.HEXAGON)
		{
			//pieceTypeに合わせた背景
			float rate = Mathf.Clamp01(CustomSaveData.save_field.hexagonTotalScore * 1.0f / this.TowerSteps[2].MaxPataCount);
			// Same mapping with the hexagon score and TowerSteps[2].
			int stage = Mathf.RoundToInt(rate * (this.HexagonBack.Length - 1));
			this.m_BackGroundObject = Instantiate(this.HexagonBack[stage],
																	Vector3.zero, Quaternion.identity) as GameObject;
		}
		this.m_BackGroundObject.SetLayer(LayerMask.NameToLayer("InGameBack"));
		
		this.m_BackGroundObject.transform.parent = this.transform;
		this.m_BackGroundObject.SetActive(true);
	}

	/// <summary>
	/// Clear(true) already switches to WAIT; the final ChangeState then moves straight on to
	/// STAGE_SELECT, or to DEBUG_SETTINGS when CustomFlag is set.
	/// </summary>
	public void GameStart()
	{
		Clear(true);
		UITowerHide(true);
		BackGroundHide();

		// The skip button stays available in non-release builds and whenever CustomFlag is set.
		if (!CustomFlag && Property.release)
		{
			GameUI.transform.FindChild("ButtonSkip").gameObject.SetActive(false);
		}

		if (!Singleton<GameCoreControl>.I.CustomFlag)	ChangeState(STATE.STAGE_SELECT);
		else															ChangeState(STATE.DEBUG_SETTINGS);
	}

	/// <summary>
	/// Counts time down only in the states CheckNowGame accepts, and not at all while CustomFlag is
	/// set.
	/// </summary>
	void Update()
	{
		if(CheckNowGame())
		{
			if (Singleton<GameCoreControl>.I.CustomFlag) { return; }

			//時間経過で減少
			AddTime(-Time.deltaTime);
			// At 10 seconds or less, the warning frames receive Play on every frame until time
			// runs out.
			if (m_LimitTime <= 10)
			{
				WarningFramePlay(false);
			}
			// AddTime clamps at 0, so this fires when the time reaches exactly 0. RESULT is not in
			// CheckNowGame's list, so the countdown stops from the next frame.
			if (m_LimitTime <= 0)
			{
				WarningFramePlay(true);
				ChangeState(STATE.RESULT);
			}
		}
	}

	/// <summary>
	/// True for retry, the four drag states and both rewind states; the timer stands still in MAIN
	/// and in every setup and result state.
	/// </summary>
	bool CheckNowGame()
	{
		STATE state = GetCurrentStateNo();

		if( state == STATE.RETRY_START ||
				state == STATE.DRAG_START ||
				state == STATE.DRAG_MOVE ||
				state == STATE.DRAG_END ||
				state == STATE.DRAG_GO ||
				state == STATE.REWIND ||
				state == STATE.REWIND_2 )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// With hideUI true this is the full reset: stage select UI shown, game UI and overlays hidden,
	/// counters zeroed, warning frames cleared and state set to WAIT. With false, as Restart uses
	/// it, UI, counters and state stay as they are, and only pieces, drag data, selection and
	/// progress are cleared.
	/// </summary>
	public void Clear(bool hideUI)
	{
		if(hideUI)
		{
			StageSelectUI.SetActive(true);
			GameUI.SetActive(false);
			
			FullEffect.SetActive(false);
			FilterBlack.enabled = false;

			m_PileCount = 0;
			m_Score = 0;
			m_ComboCount = 0;
			NowGame = false;

			WarningFramePlay(true);
		}

		TimeUpEffect.SetActive(false);

		Singleton<PieceManager>.I.Clear();

		ClearDragPiece();

		this.FingerControl.Clear();

		this.CurrentSelect = null;
		this.TargetPiece = null;

		DragFold = PieceBase.FOLD.NONE;
		m_TouchPos = Vector3.zero;

		m_DragPieceList.Clear();
		m_MoveList.Clear();
		m_ProgressCount = 0;

		if (hideUI) ChangeState(STATE.WAIT);

    }

	/// <summary>
	/// Builds a new quest for the current ModeSelect and re-enters QUEST_INIT, while keeping the UI
	/// and counters.
	/// </summary>
	public void Restart()
	{
		Clear(false);
		Singleton<QuestDataControl>.I.QuestConstruct(this.ModeSelect);
		ChangeState(STATE.QUEST_INIT);
	}
	
	public bool ReqSkip()
	{
		// Accepted only in DRAG_START; the false return tells the caller that the request was
		// ignored.
		if(GetCurrentStateNo() != STATE.DRAG_START) return false;

		ChangeState(STATE.RETRY_START);
		
		return true;
	}

	public bool ReqRetry()
	{
		return ReqReWind();
	}

	public bool ReqReWind()
	{
		// Same gate as ReqSkip, but it leads to REWIND; ReqRetry is routed here.
		if(GetCurrentStateNo() != STATE.DRAG_START) return false;

		ChangeState(STATE.REWIND);

		return true;
	}

	public void ClearDragPiece()
	{
		m_DragPieceList.Clear();
	}

	/// <summary>
	/// Stores the list reference, so later changes to that list show up in ApplyData.
	/// </summary>
	public void SetData(QuestionDataList.QuestSettingData questData, List<QuestionDataList.PieceData> pieceData)
	{
		m_QuestSettingData = questData;
		m_QuestPieceData = pieceData;
	}

	/// <summary>
	/// The piece size comes from the quest's setting type. Each entry whose Number passes
	/// CheckNumber for that type and kind is created with the quest's width, height and that size,
	/// and failing entries are skipped. ApplyLink runs once after the loop, when every accepted
	/// piece has been created.
	/// </summary>
	public void ApplyData()
	{
		QuestionDataList.PieceData pieceData = null;

		m_SettingSize = Singleton<PieceManager>.I.GetSize(m_QuestSettingData.SettingType);

		for (int i = 0; i < m_QuestPieceData.Count; i++)
		{
			pieceData = m_QuestPieceData[i];
	
			if ( !PieceBase.CheckNumber(m_QuestSettingData.SettingType, m_QuestSettingData.SettingKind, m_QuestPieceData[i].Number) )
			{
				continue;
			}

			Singleton<PieceManager>.I.Create(
				pieceData.Count, pieceData.Number, pieceData.EnableCount, 0,
				m_QuestSettingData.SettingType, m_QuestSettingData.SettingKind,
				m_QuestSettingData.SettingWidth, m_QuestSettingData.SettingHeight, m_SettingSize
			);
		}

		Singleton<PieceManager>.I.ApplyLink(m_QuestSettingData.SettingType, m_QuestSettingData.SettingWidth, m_QuestSettingData.SettingHeight);
	}

	/// <summary>
	/// Records piece as finished, with pilePiece as the piece it was piled onto. A null or
	/// already-listed piece returns false; on success the pile count, combo and progress each rise
	/// by one.
	/// </summary>
	public bool AddMoveList(PieceBase piece, PieceBase pilePiece)
	{
		if(piece == null) return false;

		//既に含まれている場合はfalse
		if(m_MoveList.Contains(piece)) return false;

		AddScore(1);
		AddPileCount(1);
		AddComboCount(1);

		m_MoveList.Insert(0, piece);
		piece.SetPilePiece(pilePiece);

		ProgressCount++;

		return true;
	}

	/// <summary>
	/// Undoes AddMoveList for one piece: false for null or an unlisted piece, otherwise the pile
	/// count drops by one, combo is set to -1, the pile link is cleared and progress is lowered.
	/// </summary>
	public bool DeleteMoveList(PieceBase piece)
	{
		if(piece == null) return false;

		//含まれていない場合はfalse
		if (!m_MoveList.Contains(piece)) return false;

		AddScore(-1);
		AddPileCount(-1);
		SetComboCount(-1);

		m_MoveList.Remove(piece);
		piece.SetPilePiece(null);

		ProgressCount--;
		// ProgressCount is also writable from outside, so the value is floored at 0 here.
		if (ProgressCount < 0) ProgressCount = 0;

		return true;
	}

	/// <summary>
	/// Shows or hides the player, the birds and the stage camera together. After the loop, Birds[2]
	/// follows hexagonUnlock instead of visible, so Birds must hold at least three entries.
	/// </summary>
	public void ToggleStageSelectObjects(bool visible)
	{
		Singleton<Player>.I.gameObject.SetActive(visible);
		foreach( Bird bird in Birds ) bird.gameObject.SetActive(visible);
		Birds[2].gameObject.SetActive(CustomSaveData.save_field.hexagonUnlock);
		this.StageCamera.gameObject.SetActive(visible);
	}

	/// <summary>
	/// Accepted only from STAGE_SELECT and only for a different type; the target goes into
	/// NextMode, and ModeSelect is left unchanged.
	/// </summary>
	public bool ReqStageChange(PieceManager.TYPE type)
	{
		if(GetCurrentStateNo() != STATE.STAGE_SELECT) return false;

		if(ModeSelect == type) return false;

		NextMode = type;

		ChangeState(STATE.STAGE_CHANGE);
		return true;
	}

	public bool ReqGameStart(PieceManager.TYPE type)
	{
		if(GetCurrentStateNo() != STATE.STAGE_FADE_OUT) return false;

		ChangeState(STATE.QUEST_INIT);
		return true;
	}

	/// <summary>
	/// targetPos is indexed by the TYPE value.
	/// </summary>
	public void StageCameraMove()
	{
		// One target per tower, each under the x of its UI frame; y and z are the same for all
		// three.
		Vector3[] targetPos = new Vector3[3]{
																new Vector3(UITowerBack[0].transform.position.x, -335f, -82),
																new Vector3(UITowerBack[1].transform.position.x, -335f, -82),
																new Vector3(UITowerBack[2].transform.position.x, -335f, -82)
																};

		// Refreshes the destination tower's steps before the player starts moving there.
		this.TowerSteps[(int)(this.NextMode)].Refresh();

		Singleton<Player>.I.MoveToTower((int)NextMode, targetPos[(int)NextMode]);
	}

	public void SetScoreText(int score)
	{
	}

	public void SetPileText(int pile)
	{
		PileText.text = pile.ToString();
	}

	public void SetTimeText(float time)
	{
		// Shows whole seconds padded to two digits, so 7.9 shows as 07.
		TimeText.text = ((int)time).ToString("D2");

		// Both gauges read m_LimitTime rather than the argument. TimeGauge gets elapsed time, for
		// example 60 - 45.5 = 14.5 with the default limit, and TimeGauge3 gets the remaining time.
		TimeGauge.SetTime(LimitTimeFix - m_LimitTime);
		Singleton<TimeGauge3>.I.SetTime(m_LimitTime);
	}

	public void SetTime(float val)
	{
		// For example, 75 becomes 60 with the default LimitTimeFix.
		m_LimitTime = Mathf.Clamp(val, 0.0f, LimitTimeFix);
		SetTimeText(m_LimitTime);
	}

	public void AddTime(float val)
	{
		// Negative steps from Update stop at 0: 0.01 left minus a 0.016 frame gives 0.
		m_LimitTime = Mathf.Clamp(m_LimitTime + val, 0.0f, LimitTimeFix);
		SetTimeText(m_LimitTime);
	}

	public void SetPileCount(int val)
	{
		// Each write also refreshes PileText, so the display follows the count.
		m_PileCount = val;
		SetPileText(m_PileCount);
	}

	public void AddPileCount(int val)
	{
		m_PileCount += val;
		SetPileText(m_PileCount);
	}

	public void SetScore(int val)
	{
	}

	public void AddScore(int val)
	{
	}

	public void AddComboCount(int val)
	{
		m_ComboCount += val;
	}

	public void SetComboCount(int val)
	{
		m_ComboCount = val;
	}

	/// <summary>
	/// Stop before Play restarts the clip from its beginning at double speed even when it is
	/// already running.
	/// </summary>
	public void ApplyTimeUp()
	{
		if(TimeUpEffect != null)
		{
			TimeUpEffect.SetActive(true);
			TimeUpEffect.animation["Result_Time_Up"].speed = 2.0f;
			TimeUpEffect.animation.Stop();
			TimeUpEffect.animation.Play();
		}
	}

	/// <summary>
	/// false plays each warning frame; true clears each one.
	/// </summary>
	public void WarningFramePlay(bool clearFlag)
	{
		for (int i = 0; i < WarnningFrame.Length; ++i )
		{
			if (!clearFlag)
			{
				WarnningFrame[i].Play();
			}
			else
			{
				WarnningFrame[i].Clear(false);
			}
		}
	}

	/// <summary>
	/// Extends the drag from CurrentSelect to piece, and fails if piece is already in the drag list
	/// or not linked. On success it plays the sound, passes the count on, closes and empties the
	/// old piece, files it in the move list piled under piece, and makes piece the new
	/// CurrentSelect. CurrentSelect must not be null.
	/// </summary>
	public bool ApplyDragPiece(PieceBase piece, ref Vector3 nextPos, ref Vector3 ops)
	{
		PieceBase.FOLD fold = DragFold;
		
	    if(DragPieceList.Contains(piece)) return false;

		// fold starts as DragFold and is passed by reference, so CheckLink may change it before it
		// closes the current piece.
		if (!this.CurrentSelect.CheckLink(piece.Number, ref fold)) return false;

		//SE再生
		SEPitch += 0.05f;
		// The pitch rises by 0.05 per accepted link and is not reset here: starting from 1.0, the
		// third link plays at 1.15.
		if (App.Sound != null)
		{
			int handle = App.Sound.PlaySE("PATARI", 1f, 0f, false);
			App.Sound.SetPitch(handle, SEPitch);
		}
		
		TouchPos = nextPos;


		// This must read CurrentSelect.Count before SetCount(0, 0, false) below zeroes it: a count
		// of 3 passes 2 to piece, and then the old piece drops to 0.
		piece.SetCount(this.CurrentSelect.Count - 1, this.CurrentSelect.BaseCount, true);
		this.CurrentSelect.ChangeRotationClose(fold);
		this.CurrentSelect.SetCount(0, 0, false);
		AddMoveList(this.CurrentSelect, piece);
		CurrentSelect = piece;

		return true;
	}

    /// <summary>
    /// Alpha is 0.1 times the tween value, so the filter peaks at 0.1 after 0.05 s. Any running
    /// tween on the filter is stopped first so the two fades do not overlap.
    /// </summary>
    public void PlayFinish()
    {
        FilterBlack.enabled = true;
        iTween.Stop(FilterBlack.gameObject);
        iTween.Init(FilterBlack.gameObject);
        iTween.ValueTo(FilterBlack.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.05f, "looptype", iTween.LoopType.none, "onupdate", (System.Action<float>)((c) =>
        {
            Color col = FilterBlack.color;
            col.a = 0.1f * c;
            FilterBlack.color = col;
        }), "oncomplete", (System.Action)(() => { })));
    }

    /// <summary>
    /// Reverse fade from alpha 0.1 to 0 over 0.2 s; the completion callback disables the filter
    /// again.
    /// </summary>
    public void PlayFinishEnd()
    {
        Debug.Log("PlayFinishEnd");
        FilterBlack.enabled = true;
        iTween.Stop(FilterBlack.gameObject);
        iTween.Init(FilterBlack.gameObject);
        iTween.ValueTo(FilterBlack.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.2f, "looptype", iTween.LoopType.none, "onupdate", (System.Action<float>)((c) =>
        {
            Color col = FilterBlack.color;
            col.a = 0.1f * c;
            FilterBlack.color = col;
        }), "oncomplete", (System.Action)(() => { FilterBlack.enabled = false; })));
    }
}
