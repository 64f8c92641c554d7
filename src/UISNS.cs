/*
 * Share menu for SNS posting. ResultMode, set by callers such as the result screen before Open,
 * decides whether GameControl is asked for result messages or general ones. Each share handler
 * tracks a page view, asks GameControl to build the message, records the post date with
 * RewardManager and then posts. Open hides the LINE and WhatsApp buttons when those apps are not
 * installed and repositions the grid so the remaining buttons close up.
 */
using UnityEngine;
using System;

public class UISNS : UIController
{
	[Serializable]
	private class _MyStatus
	{
		public UISprite characterSprite;
		public UILabel nameLabe;
		public UILabel totalDistanceLabel;
	}

	private bool m_ResultMode;

	[SerializeField] private GameObject m_FacebookButton;
	[SerializeField] private GameObject m_LineButton;
	[SerializeField] private GameObject m_WhatsAppButton;

	[SerializeField] private UIGrid m_UIGrid;
	[SerializeField] private _MyStatus m_MyStatus = null;

	void Start()
	{
		// set facebook info
		var fb = App.GameControl.Facebook;
		// The Facebook link name and URL come from localized game messages, set once at start.
		fb.LinkName = App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE);
		fb.LinkURL = App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}
	
	void Update()
	{

	}

	public override void Open()
	{
		base.Open();
		
		CheckSNSButton();
		m_UIGrid.Reposition();
	}

	public override void Close()
	{
		// ButtonLock is cleared before closing so the menu responds when reopened.
		ButtonLock = false;
		base.Close();
	}

	private void CheckSNSButton()
	{
		NGUITools.SetActive(m_LineButton, Native.checkInstallPackage("jp.naver.line.android"));
		NGUITools.SetActive(m_WhatsAppButton, Native.checkInstallPackage("com.whatsapp"));
	}

	private void OnPushFacebook()
	{
		Native.SNSTrackPageView ("/facebook");
		
		// Create SNS Message
		if(m_ResultMode == true)
		{
			App.GameControl.SendMessage("OnRequestCreateResultFacebookInfo");
		}
		else
		{
			App.GameControl.SendMessage("OnRequestCreateFacebookInfo");	
		}
		
		// append SNS post date
		Singleton<RewardManager>.I.UpdateSNSPostDate();
		
		// post Facebook
		var fbInfo = App.GameControl.Facebook;
		// SendMessage runs synchronously, so this post uses whatever the build request above put
		// into the Facebook info.
		Native.postFacebook(fbInfo.LinkURL, fbInfo.LinkName, fbInfo.Description, fbInfo.PictureURL);
	}
	
	private void OnPushTwitter()
	{
		Native.SNSTrackPageView ("/twitter");
		
		// Create SNS Message
		if(m_ResultMode == true)
		{
			App.GameControl.SendMessage("OnRequestCreateResultTwitterMessage");
		}
		else
		{
			App.GameControl.SendMessage("OnRequestCreateTwitterMessage");	
		}
		
		// post Twitter
		this.OnButtonPush(
			delegate {
				// append SNS post date
				Singleton<RewardManager>.I.UpdateSNSPostDate();
				
				App.UI.PostTwitter(App.GameControl.TwitterMessage);
			}
		);
		
		ButtonLock = false;
	}
	
	private void OnPushLine()
	{
		Native.SNSTrackPageView ("/line");
		
		// Create SNS Message
		if(m_ResultMode == true)
		{
			App.GameControl.SendMessage("OnRequestCreateResultLineMessage");
		}
		else
		{
			App.GameControl.SendMessage("OnRequestCreateLineMessage");	
		}
		
		// post Line
		this.OnButtonPush(
			delegate {
				// append SNS post date
				Singleton<RewardManager>.I.UpdateSNSPostDate();
				
				App.UI.PostLine(App.GameControl.LineMessage);
			}
		);
		
		ButtonLock = false;
	}

	private void OnPushWhatsApp()
	{
		Native.SNSTrackPageView ("/whatsapp");
		
		// Create SNS Message
		if(m_ResultMode == true)
		{
			App.GameControl.SendMessage("OnRequestCreateResultWhatsAppMessage");
		}
		else
		{
			App.GameControl.SendMessage("OnRequestCreateWhatsAppMessage");
		}
		
		// post WhatsApp
		this.OnButtonPush(
			delegate {
				// append SNS post date
				Singleton<RewardManager>.I.UpdateSNSPostDate();
				
				App.UI.PostWhatsApp(App.GameControl.WhatsAppMessage);
			}
		);
		
		ButtonLock = false;
	}
	
	private void OnPushGooglePlus()
	{
		
		
		// The mode is copied to the Google+ menu before branching so it opens or shares in the
		// same mode.
		App.UI.GooglePlus.ResultMode = m_ResultMode;

		// Without a Google+ connection only sign-in starts; OnSuccessSigninGooglePlus then makes
		// the same open-or-share choice, while OnFailedSigninGooglePlus only releases ButtonLock.
		if (!Native.isConnectedGooglePlus ()) {

						Native.signInGooglePlus ();

				} else if (!m_ResultMode) {
						App.UI.GooglePlus.Open ();
				} else {
						App.UI.GooglePlus.OnPushShare ();
				}
	}

	private void OnFailedSigninGooglePlus()
	{
		ButtonLock = false;
	}

	private void OnSuccessSigninGooglePlus()
	{
		ButtonLock = false;

		if (!m_ResultMode) {
						App.UI.GooglePlus.Open ();
				} else {
						App.UI.GooglePlus.OnPushShare ();
				}

	}


	
	public bool ResultMode
	{
		get { return this.m_ResultMode; }
		set { this.m_ResultMode = value; }
	}
}
