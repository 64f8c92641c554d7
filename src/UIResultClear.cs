/*
 * Drives the stage-clear or game-over result panel. Awake points each button path in m_ButtonInfo
 * at a handler on this object and caches the panels, labels and blank-star sprites by child path.
 * It also picks the caption from GameController.IsGameOver and shows the LINE button only when
 * that app is installed. Callers then use one of the two SetScoreAndRank overloads: the int one
 * shows the star panel, the string one the rank panel, and both may send ranking data. Close also
 * destroys the object.
 */
using UnityEngine;
using System;

public class UIResultClear : UIRetryMenuBase
{
	const int MAX_STAR_NUM = 3;

	private UILabel m_ScoreLabel;

	private GameObject m_PanelStar;
	private GameObject m_PanelRank;

	private UILabel m_RankLabel;

	private UILabel m_ScoreCaptionLabel;
	
	[SerializeField] private UISprite m_HighScoreSprite;

	/// <summary>
	/// Each entry pairs a child path with a handler name; an entry whose child or UIButtonMessage
	/// is missing is skipped. Retry is listed twice so it works from either panel.
	/// </summary>
	private ButtonCallbackInfo[] m_ButtonInfo = {
		new ButtonCallbackInfo("Panel Background/Button SNS", "OnPushSNS"),
		new ButtonCallbackInfo("Panel Star/Button StageSelect Icon", "OnPushStageSelect"),
		new ButtonCallbackInfo("Panel Star/Button Retry Icon", "OnPushRetry"),
		new ButtonCallbackInfo("Panel Star/Button Next Icon", "OnPushNext"),
		new ButtonCallbackInfo("Panel Rank/Button Title", "OnPushReturnTitle"),
		new ButtonCallbackInfo("Panel Rank/Button Retry", "OnPushRetry")
	};

	/// <summary>
	/// Slots run left, center, right, and MAX_STAR_NUM sizes both arrays.
	/// </summary>
	private UISprite[] m_BlankStarSprite = new UISprite[MAX_STAR_NUM];
	private UISprite[] m_StarSprite = new UISprite[MAX_STAR_NUM];

	void Awake()
	{
		Transform parent = this.transform;

		UIRetryMenuBase.ButtonCallbackInfo info;
		// Each entry is copied into info because the overload takes it by ref.
		for(int i = 0; i < m_ButtonInfo.GetLength(0); i++)
		{
			info = m_ButtonInfo[i];
			AttachEventToButtonMessage(ref info);
		}

		Transform trans = null;

		trans = parent.FindChild("Panel Rank");
		if(trans != null)
		{
			m_PanelRank = trans.gameObject.gameObject;
			
			if(m_PanelRank != null)
			{
				Transform childTransform = m_PanelRank.transform.FindChild("Label Rank");
				
				if(childTransform != null)
				{
					m_RankLabel = childTransform.gameObject.GetComponent<UILabel>();
				}
			}
		}

		trans = parent.FindChild("Panel Middle/Label Score");
		if(trans != null)
		{
			m_ScoreLabel = trans.gameObject.GetComponent<UILabel>();
		}

		trans = parent.FindChild("Panel Middle/Label StageClear");
		if(trans != null)
		{
			m_ScoreCaptionLabel = trans.gameObject.GetComponent<UILabel>();

			// IsGameOver is read once here, so the caption reflects the state when this object
			// awakes, not when scores are set later.
			if(GameController.IsGameOver == true)
			{
				m_ScoreCaptionLabel.text = App.UI.GetCommonMessage(Message.Common_msg.GAMEOVER);
			}
			else
			{
				m_ScoreCaptionLabel.text = App.UI.GetCommonMessage(Message.Common_msg.STAGECLEAR);
			}
		}

		// Returns null for a missing panel or child, so a missing star leaves a null slot instead
		// of throwing.
		Func<Transform, string, UISprite> get_sprite = (Transform panel, string obj_name) =>
		{
			if(panel == null)
			{
				return null;
			}

			Transform childTransform = panel.FindChild(obj_name);
			
			if(childTransform == null)
			{
				return null;
			}
			
			return childTransform.gameObject.GetComponent<UISprite>();
		};

		trans = parent.FindChild("Panel Star");
		if(trans != null)
		{
			m_PanelStar = trans.gameObject;
			m_BlankStarSprite[0] = get_sprite(trans, "Left Sprite (icon_nostar)");
			m_BlankStarSprite[1] = get_sprite(trans, "Center Sprite (icon_nostar)");
			m_BlankStarSprite[2] = get_sprite(trans, "Right Sprite (icon_nostar)");
		}

		// The LINE button is hidden unless the LINE app package is reported installed.
		trans = base.transform.FindChild("Panel Rank/Button Line");
		if (trans != null)
			NGUITools.SetActive (trans.gameObject, Native.checkInstallPackage("jp.naver.line.android"));
	}

	private void OnPushSNS()
	{
		App.UI.SNSMenu.ResultMode = true;
		App.UI.SNSMenu.Open();
	}


	private void OnPushNext()
	{
		// ButtonLock is set back to false inside the fade-out callback just after the fade-in
		// starts, so buttons respond before the fade-in ends.
		OnButtonPush (
			// onPushCallback
			delegate() {
				App.GameControl.SendMessage("OnRequestNextStageFadeStart");
				
				App.UI.FadeOut(
					// FadeOutEndCallback
						delegate() {
						
						App.GameControl.SendMessage("OnCompleteNextStageFadeOut");
						
						App.UI.FadeIn(
							// FadeInEndCallback
							delegate() {
							App.GameControl.SendMessage("OnCompleteNextStageFadeIn");
						}, 1.0f);
						
						this.ButtonLock = false;
					}, 1.0f
							);
			}
		);
	}

	public override void Close()
	{
		// The base close runs first; the object is then destroyed, so showing this panel again
		// needs a new instance.
		base.Close();

		Destroy(base.gameObject);
	}

	/// <summary>
	/// Switches to the star panel and sets the score label; with a user name set it sends
	/// OnRequestCreateRankingData, a different message from the string overload's.
	/// </summary>
	public void SetScoreAndRank(string score, int rank, bool isHighScore = false)
	{
		NGUITools.SetActive(m_PanelRank, false);
		NGUITools.SetActive(m_PanelStar, true);
		
		m_ScoreLabel.text = score;

		if (!string.IsNullOrEmpty(SaveData.SystemSaveData.UserName))
		{
			App.GameControl.SendMessage("OnRequestCreateRankingData");
			if (SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE)
			{
				App.Ranking.sendData();
			}
		}

		// The high-score sprite is optional; when assigned it is shown exactly when isHighScore is
		// true.
		if (null != m_HighScoreSprite)
			NGUITools.SetActive(m_HighScoreSprite.gameObject, isHighScore);
	}

	public void SetScoreAndRank(string score, string rank, bool isHighScore = false)
	{
		NGUITools.SetActive(m_PanelRank, true);
		NGUITools.SetActive(m_PanelStar, false);
		
		m_ScoreLabel.text = score;
		m_RankLabel.text = rank;
		
		if (!string.IsNullOrEmpty(SaveData.SystemSaveData.UserName))
		{
			App.GameControl.SendMessage("OnRequestCreateRankingSendData");
			if (SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE)
			{
				App.Ranking.sendData();
			}
		}

		if (null != m_HighScoreSprite)
			NGUITools.SetActive(m_HighScoreSprite.gameObject, isHighScore);
	}
	
	protected override void OnPushReturnTitle()
	{
		base.OnPushReturnTitle();
	}

	protected override void OnPushStageSelect()
	{
		base.OnPushStageSelect();
	}
	
	protected override void OnPushRetry()
	{
		// The state changes to GAME right away, before the shared retry fade-out completes.
		base.OnPushRetry();

		App.State.Change(ApplicationManager.STATE.GAME);

	}

	/// <summary>
	/// Sends ranking data the same way as SetScoreAndRank, then runs the supplied action.
	/// </summary>
	private void OnPushRegisterUserNameOK(string func_name, Action action)
	{
		App.GameControl.SendMessage("OnRequestCreateRankingSendData");
		if (SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE)
		{
			App.Ranking.sendData();
		}
		action();
	}

	/// <summary>
	/// Returns true only on a call made while RegisterFlag is false and no user name is set, and
	/// that call also releases ButtonLock. Any call reaching past the first check sets the flag, so
	/// later calls return false while it stays set.
	/// </summary>
	private bool ShouldOpenRegisterRanking()
	{
		if (SaveData.SystemSaveData.RegisterFlag == true)
		{
			return false;
		}

		SaveData.SystemSaveData.RegisterFlag = true;

		if (string.IsNullOrEmpty(SaveData.SystemSaveData.UserName) == false)
		{
			return false;
		}

		this.ButtonLock = false;
		return true;
	}
}
