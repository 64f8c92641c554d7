using UnityEngine;

/// <summary>
/// Base of the game controller. Screens and popups reach it through App.GameControl and send it
/// the hooks below by name (SendMessage); the game overrides the ones it needs.
/// </summary>
public class GameControllerBase : MonoBehaviour
{
	/// <summary>
	/// The running controller; the derived controller sets it in its Awake.
	/// </summary>
	public static GameControllerBase BaseInstance = null;

	/// <summary>
	/// Store name sent with API requests.
	/// </summary>
	public static string MarketName()
	{
		return "google";
	}

	/// <summary>
	/// Link data posted to Facebook.
	/// </summary>
	public class FacebookInfo
	{
		public string LinkName = string.Empty;
		public string LinkURL = string.Empty;
		public string Description = string.Empty;
		public string PictureURL = string.Empty;
	}

	// Share texts, built by the OnRequestCreate...Message hooks before each post.
	protected string m_TwitterMessage = string.Empty;
	protected string m_LineMessage = string.Empty;
	protected string m_WhatsAppMessage = string.Empty;
	protected string m_GooglePlusMessage = string.Empty;

	private FacebookInfo m_Facebook = new FacebookInfo();
	private string m_RankingHighScore = string.Empty;

	/// <summary>
	/// Key of the lobby BGM, stopped when the game starts; empty for none.
	/// </summary>
	[SerializeField]
	private string m_MenuBGM_Key = string.Empty;

	public string TwitterMessage { get { return m_TwitterMessage; } }
	public string LineMessage { get { return m_LineMessage; } }
	public string WhatsAppMessage { get { return m_WhatsAppMessage; } }
	public string GooglePlusMessage { get { return m_GooglePlusMessage; } }
	public FacebookInfo Facebook { get { return m_Facebook; } }
	public string MenuBGM_Key { get { return m_MenuBGM_Key; } }

	/// <summary>
	/// The player's high score as text, set by OnRequestCreateMyHighScore.
	/// </summary>
	public string RankingHighScore
	{
		get { return m_RankingHighScore; }
		protected set { m_RankingHighScore = value; }
	}

	// Screen transition hooks.
	protected virtual void OnCompleteGameStartFadeOut() {}
	protected virtual void OnCompleteGameStartFadeIn() {}
	protected virtual void OnRequestRetryFadeStart() {}
	protected virtual void OnCompleteRetryFadeOut() {}
	protected virtual void OnCompleteRetryFadeIn() {}
	protected virtual void OnRequestTitleFadeStart() {}
	protected virtual void OnCompleteTitleFadeOut() {}
	protected virtual void OnRequestStageSelectFadeStart() {}
	protected virtual void OnCompleteStageSelectFadeOut() {}
	protected virtual void OnRequestRobbyFadeStart() {}
	protected virtual void OnCompleteRobbyFadeOut() {}
	protected virtual void OnRequestNextStageFadeStart() {}
	protected virtual void OnCompleteNextStageFadeOut() {}
	protected virtual void OnCompleteNextStageFadeIn() {}
	protected virtual void OnRequestClosePauseMenu() {}

	// Ranking hooks.
	/// <summary>
	/// The score to send to the ranking; ERROR_SCORE means none.
	/// </summary>
	protected virtual int OnRequestEncordRankingSendData()
	{
		return RankingController.ERROR_SCORE;
	}

	protected virtual string OnRequestDecordRankingRecieveData(int data)
	{
		return data.ToString();
	}

	protected virtual void OnRequestCreateMyHighScore() {}

	/// <summary>
	/// Builds the high score and the ranking point that App.Ranking sends.
	/// </summary>
	protected void OnRequestCreateRankingSendData()
	{
		OnRequestCreateMyHighScore();
		SaveData.SystemSaveData.CurrentRankingPoint = OnRequestEncordRankingSendData();
	}

	protected void OnRequestCreateRankingData()
	{
		OnRequestCreateRankingSendData();
	}

	// Share message hooks.
	protected virtual void OnRequestCreateTwitterMessage() {}
	protected virtual void OnRequestCreateResultTwitterMessage() {}
	protected virtual void OnRequestCreateLineMessage() {}
	protected virtual void OnRequestCreateResultLineMessage() {}
	protected virtual void OnRequestCreateWhatsAppMessage() {}

	/// <summary>
	/// With no result text of its own, the result share uses the general WhatsApp message.
	/// </summary>
	protected virtual void OnRequestCreateResultWhatsAppMessage()
	{
		OnRequestCreateWhatsAppMessage();
	}

	protected virtual void OnRequestCreateGooglePlusMessage() {}
	protected virtual void OnRequestCreateResultGooglePlusMessage() {}
	protected virtual void OnRequestCreateFacebookInfo() {}
	protected virtual void OnRequestCreateResultFacebookInfo() {}
}
