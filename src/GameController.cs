/*
 * Runs one game scene: Awake registers this object as the static instance, loads both save stores
 * and hides the game root, and Start registers five state classes with a state manager and enters
 * WAIT. Fade callbacks inherited from the base class drive the flow: the game-start fade-out
 * enters INIT, the retry fade-out returns to GAME and restarts the core, and the title or lobby
 * fade-out clears the game. Pausing goes through ApplyPause, which sets timeScale to 0 and records
 * PrevState, while closing the pause menu restores time and GAME. The remaining overrides build
 * share texts and ranking data from game messages, Score and saved totals.
 */
using UnityEngine;
using ex2D;

/// <summary>
/// ゲーム統括
/// </summary>
public class GameController : GameControllerBase {
    /// <summary>
    /// NUM counts the real states and doubles as the "no state" marker that PrevState is reset to.
    /// </summary>
    public enum STATE {
        WAIT,
        INIT,
        GAME,   // 実際のゲーム
        PAUSE,
        RESULT,
        NUM, // 状態数
    }

    /// <summary>
    /// Values rise from FAILED = 0 to PERFECT = 3, so NUM equals 4, the number of grades.
    /// </summary>
    public enum RESULT {
         /// <summary>
        /// 不可
        /// </summary>
        FAILED = 0,
        /// <summary>
        /// 良
        /// </summary>
        GOOD,
        /// <summary>
        /// 優
        /// </summary>
        GREAT,
        /// <summary>
        /// 完璧
        /// </summary>
        PERFECT,

        NUM,
    }

    /// <summary>
    /// 自身のインスタンス
    /// </summary>
    public static GameController instance;

    // 依存するゲームコントローラーインスタンス
    public static GameController I { get { return instance; } }

    /// <summary>
    /// Static flag shared by all callers; StartGame and SetPause(false) clear it, and ApplyPause
    /// sets it.
    /// </summary>
    public static bool IsPause = false;

    /// <summary>
    /// Reset to false by ClearGameState.
    /// </summary>
    public static bool IsGameOver = false;
    

    /// <summary>
    /// Inserted into the result-screen share texts, twice in most of them.
    /// </summary>
    public int Score = 0;

    /// <summary>
    /// Maps each STATE to the state class registered in Start; the states are created with this
    /// controller as their owner.
    /// </summary>
    private StateManager<STATE, GameController> m_StateManager = new StateManager<STATE, GameController>();  // 状態管理
    public GameObject GameRootObject = null;
    public Camera GameCamera = null;
    public GameObject PieceRootObject = null;

    /// <summary>
    /// Holds the state that was active when ApplyPause ran; title, lobby and stage-select exits
    /// reset it to NUM.
    /// </summary>
    public static STATE PrevState = STATE.NUM;

    /// <summary>
    /// 現在の状態指定してます
    /// </summary>
    /// <param name="state">State.</param>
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
    /// 起動
    /// </summary>
    private void Awake()
    {
        // timeScale is a global Unity setting that survives scene loads, so a scene entered while
        // paused would otherwise stay frozen.
        Time.timeScale = 1;
        RenderSettings.ambientLight = Color.black;
        // Both static references point to this object from here on, so SetPause and ApplyPause
        // work only after Awake.
        GameControllerBase.BaseInstance = this;
        instance = this;
        SaveData.Load();
        CustomSaveData.Load();

		// Core state setup runs after both save stores are loaded.
		Singleton<GameCoreControl>.I.StateInit();

        // ゲームオブジェクトを無効化
        GameRootObject.SetActive(false);
        
        var bg = GameRootObject.transform.FindChild( "BackGround" );
        if( bg != null )
        {
        }
    }

    /// <summary>
    /// 最初のフレーム前に実行
    /// </summary>
    private void Start()
    {
        // In release builds the custom flag is forced off before any state is registered or
        // entered.
        if (Property.release)
        {
            //リリース時は強制的にカスタム解除
            Singleton<GameCoreControl>.I.CustomFlag = false;
        }

        // STATE_WAITを追加
        m_StateManager.AddState(STATE.WAIT, typeof(Game_State_Wait), this);
        // STATE_INITを追加
        m_StateManager.AddState(STATE.INIT, typeof(Game_State_Init), this);
        // STATE_GAMEを追加
        m_StateManager.AddState(STATE.GAME, typeof(Game_State_Game), this);
        // STATE_PAUSEを追加
        m_StateManager.AddState(STATE.PAUSE, typeof(Game_State_Pause), this);
        // STATE_RESULTを追加
        m_StateManager.AddState(STATE.RESULT, typeof(Game_State_Result), this);
        

        // waitステートから始める
        m_StateManager.Change(STATE.WAIT);
    }

    /// <summary>
    /// ゲーム初期化
    /// </summary>
    public void ClearGameState(bool retryFlag)
    {
        IsGameOver = false;

        // ゲームオブジェクトを無効化
        GameRootObject.SetActive(false);

        Singleton<GameCoreControl>.I.Clear(true);
    }

    /// <summary>
    /// ゲーム開始
    /// </summary>
    public void StartGame()
    {
        // The root is activated before the core's GameStart runs.
        IsPause = false;

        // ゲームオブジェクトを有効化
        GameRootObject.SetActive(true);

        Singleton<GameCoreControl>.I.GameStart();
    }

    /// <summary>
    /// ゲーム状況を取得します
    /// </summary>
    public RESULT GetResult(ref int score)
    {
        return RESULT.FAILED;
    }

    /// <summary>
    /// タイトルへ戻る
    /// </summary>
    public bool GotoTitle()
    {
        //遷移先の表示完了をしてるかチェックする
        if (App.UI.CheckFadeIn() == true)
        {
            // Returns true once the fade sequence starts and false if the current fade-in has not
            // finished. The handler stops the BGM and restores time. When the fade-out ends, the
            // game is cleared, the app switches to MENU and fades back in.
            App.GameControl.SendMessage("OnRequestTitleFadeStart");
            App.UI.FadeOut(() =>
            {
                App.GameControl.SendMessage("OnCompleteTitleFadeOut");
                App.State.Change(ApplicationManager.STATE.MENU);
                App.UI.FadeIn();
            });

            return true;
        }

        return false;
    }

    private void OnApplicationPause(bool isPause)
    {
        // Unity passes true when the app goes to the background, and ApplyPause then pauses only
        // if its own conditions hold. On resume a page view such as "/G/12" is tracked when
        // PlayCount is 12.
        if (isPause)
        {
            ApplyPause();
        }
        else
        {
            Native.TrackPageView("/G/" + SaveData.SystemSaveData.PlayCount);
        }
    }
    /// <summary>
    /// ゲーム開始画面のフェードアウト処理が完了したとき
    /// </summary>
    override protected void OnCompleteGameStartFadeOut()
    {
        // Leaving the start screen moves the game from WAIT into INIT.
        m_StateManager.Change(STATE.INIT);
    }

    /// <summary>
    /// ゲーム開始画面のフェードイン処理が完了したとき
    /// </summary>
    override protected void OnCompleteGameStartFadeIn()
    {
        

    }
    

    /// <summary>
    /// リトライ画面のフェードアウト開始
    /// </summary>
    override protected void OnRequestRetryFadeStart()
    {
        base.OnRequestRetryFadeStart();
        // ApplyPause leaves timeScale at 0 while the pause menu is open, so time is restored as
        // the retry begins.
        Time.timeScale = 1;
    }

    /// <summary>
    /// リトライ画面のフェードアウト処理が完了したとき
    /// </summary>
    override protected void OnCompleteRetryFadeOut()
    {
        // Time is restored, sounds are stopped and the pause flag is cleared before GAME is
        // re-entered and the core restarts.
        Time.timeScale = 1;
        App.Sound.StopAll();
        SetPause(false);
        ChangeState(STATE.GAME);
        Singleton<GameCoreControl>.I.Restart();
    }

    /// <summary>
    /// タイトル戻り画面のフェードアウト開始
    /// </summary>
    override protected void OnRequestTitleFadeStart()
    {
        Time.timeScale = 1;
        // Stops BGM of kind BGM_00, passing 1.0f.
        App.Sound.StopBGM(string.Empty, 1.0f, SoundManager.SOUND_KIND.BGM_00);
    }

    /// <summary>
    /// タイトル戻り画面のフェードアウト処理が完了したとき
    /// </summary>
    override protected void OnCompleteTitleFadeOut()
    {
        // There is no paused state to return to after leaving for the title, and ClearGameState
        // then hides the root and clears the core.
        PrevState = STATE.NUM;
        SetPause(false);
        ClearGameState(false);
    }

    /// <summary>
    /// ステージ選択へ戻るのフェードアウト処理が完了したとき
    /// </summary>
    override protected void OnCompleteStageSelectFadeOut()
    {
        // Unlike the title and lobby exits, this exit resets the pause data but leaves the game
        // state as it is.
        PrevState = STATE.NUM;
        SetPause(false);
    }

    /// <summary>
    /// ロビー戻り画面のフェードアウト開始
    /// </summary>
    override protected void OnRequestRobbyFadeStart()
    {
        Time.timeScale = 1;
        App.Sound.StopBGM(string.Empty, 1.0f, SoundManager.SOUND_KIND.BGM_00);
    }

    /// <summary>
    /// ロビー戻り画面のフェードアウト処理が完了したとき
    /// </summary>
    override protected void OnCompleteRobbyFadeOut()
    {
        PrevState = STATE.NUM;
        SetPause(false);
        ClearGameState(false);
    }

    /// <summary>
    /// ポーズメニューから再開要求があったとき
    /// </summary>
    override protected void OnRequestClosePauseMenu()
    {
        // Time must run again before GAME resumes, since ApplyPause stopped it.
        Time.timeScale = 1;
        ChangeState(STATE.GAME);
    }
    
    public static void SetPause(bool pause)
    {
        // Calls made before Awake sets instance leave IsPause unchanged.
        if(instance != null)
        {
            IsPause = pause;
        }
    }

    public static bool CheckPause()
    {
        return IsPause;
    }

    public void ApplyPause()
    {
        STATE state = instance.GetCurrentStateNo();
        GameCoreControl.STATE iNowState = Singleton<GameCoreControl>.I.GetCurrentStateNo();
        // Pauses only during GAME while the core is in DRAG_START. The timeScale == 1 test blocks
        // a second pause, because pausing sets it to 0, and this class assigns only 0 and 1.
        if (state == STATE.GAME && iNowState == GameCoreControl.STATE.DRAG_START && Time.timeScale == 1f)
        {
            App.Sound.PlaySE("OK");
            

            // 時間停止
            Time.timeScale = 0;
            App.UI.PauseMenu.Open();
            IsPause = true;
            // PrevState is recorded before the change, so it holds GAME.
            GameController.PrevState = state;

            ChangeState(STATE.PAUSE);
        }
    }
    public void ApplyRetry()
    {
        // Retry and skip only post requests to the core, which handles them.
        Singleton<GameCoreControl>.I.ReqRetry();
    }
    public void ApplySkip()
    {
        Singleton<GameCoreControl>.I.ReqSkip();
    }

    /// <summary>
    /// Plain holder for a question list, an index into it and a level.
    /// </summary>
    public class AssetQuestion
    {
        public QuestionDataList questionData;
        public int questionIndex;

        public int Level;
    }
    override protected int OnRequestEncordRankingSendData()
    {
        return 0;
    }

    /// <summary>
    /// Ranking data comes back as a plain decimal string, for example 250 becomes "250".
    /// </summary>
    override protected string OnRequestDecordRankingRecieveData(int data)
    {
        return data.ToString();
    }

    override protected void OnRequestCreateMyHighScore()
    {
        // Concatenating string.Empty turns the saved total into text, for example 1200 becomes
        // "1200".
        RankingHighScore = CustomSaveData.save_field.totalScore + string.Empty;
    }



    public void SetFaceBookData()
    {
        // Link name and URL come from game messages; the Facebook descriptions below therefore
        // carry no URL.
        Facebook.LinkName = App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE);
        Facebook.LinkURL = App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }


    private string CreateSNSMessage()
    {

        return string.Empty;
    }

    /// <summary>
    /// Twitter用メッセージ生成
    /// </summary>
    override protected void OnRequestCreateTwitterMessage()
    {

            // Built as prefix, URL, line feed and hashtag.
            m_TwitterMessage = CreateSNSMessage()
            + App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL ) + App.UI.GetCommonMessage(Message.Common_msg.LINE_FEED)   //URLを表記
            + App.UI.GetGameMessage( Message.Game_msg.SNS_HASH_TAG );                                                       //ハッシュタグを表記

    }


    /// <summary>
    /// Twitterリザルト画面用メッセージ生成
    /// </summary>
   override protected void OnRequestCreateResultTwitterMessage()
   {
        
           // With Score 50 this reads message 00, "50", message 01, "50", message 02, then the
           // URL, a line feed and the hashtag.
           m_TwitterMessage = App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_00_MSG )
                            + Score
                            + App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_01_MSG )
                            + Score
                            + App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_02_MSG )
                            + App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL )                 //URLを表記
                            + App.UI.GetCommonMessage( Message.Common_msg.LINE_FEED )               //改行
                            + App.UI.GetGameMessage( Message.Game_msg.SNS_HASH_TAG );               //ハッシュタグを表記

   }

    /// <summary>
    /// Line用メッセージ生成
    /// </summary>
    override protected void OnRequestCreateLineMessage()
    {
            m_LineMessage = CreateSNSMessage()
                          + App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );                                  //URLを表記

    }

    /// <summary>
    /// Lineリザルト画面用メッセージ生成
    /// </summary>
    override protected void OnRequestCreateResultLineMessage()
    {
        
        // Same layout as the Twitter result text, but it ends at the URL with no line feed or
        // hashtag.
        m_LineMessage = App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_00_MSG )
                        + Score
                        + App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_01_MSG )
                        + Score
                        + App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_02_MSG )
                        + App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );                                    //URLを表記

    }

    /// <summary>
    /// WhatsApp用メッセージ生成
    /// </summary>
    override protected void OnRequestCreateWhatsAppMessage()
    {
            // A single space separates the prefix from the URL.
            m_WhatsAppMessage = CreateSNSMessage()
            + " "
            + App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );                                                        //URLを表記

    }


    /// <summary>
    /// GooglePlus用メッセージ生成
    /// </summary>
    override protected void OnRequestCreateGooglePlusMessage()
    {

        // Score appears twice, but unlike the result texts message 00 is not included.
        m_GooglePlusMessage = CreateSNSMessage()
                            + Score
                            + App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_01_MSG )
                            + Score
                            + App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_02_MSG )
                            + App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );                                    //URLを表記

    }

    /// <summary>
    /// GooglePlusリザルト画面用メッセージ生成
    /// </summary>
    override protected void OnRequestCreateResultGooglePlusMessage()
    {
        
            // This result text uses Score once and leaves out message 02.
            m_GooglePlusMessage = App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_00_MSG )
                                + Score
                                + App.UI.GetGameMessage( Message.Game_msg.RESULT_SNS_01_MSG )
                                + App.UI.GetGameMessage( Message.Game_msg.ANDROID_URL );                                //URLを表記

    }


    override protected void OnRequestCreateFacebookInfo()
    {
        Facebook.Description = CreateSNSMessage();
    }

    override protected void OnRequestCreateResultFacebookInfo()
    {
        // Same score layout as the other result texts, but without the URL or hashtag.
        Facebook.Description = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG)
                             + Score
                             + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG)
                             + Score
                             + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_02_MSG);
    }


    
    public void OnGUI()
    {
        // Draws the saved total in a 10×10 rectangle at the top-left on every GUI pass, for
        // example "total:Score300".
        GUI.Label(new Rect( 0,0,10,10 ), "total:Score" + CustomSaveData.save_field.totalScore);
    }
}
