/// <summary>
/// Google+ share popup; OnPushShare builds the (result) message and posts it.
/// </summary>
public class UIGooglePlus : UIController
{
	private bool m_ResultMode = false;

	public bool ResultMode
	{
		get { return m_ResultMode; }
		set { m_ResultMode = value; }
	}

	public void OnPushShare()
	{
		App.GameControl.SendMessage(m_ResultMode ? "OnRequestCreateResultGooglePlusMessage" : "OnRequestCreateGooglePlusMessage");
		Native.postGooglePlus(App.GameControl.GooglePlusMessage);
		Close();
	}
}
