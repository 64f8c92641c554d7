/// <summary>
/// Pause menu: resume closes it; retry (OnPushRetry) and title (OnPushReturnTitle) use the base
/// class handlers.
/// </summary>
public class UIPauseMenu : UIRetryMenuBase
{
	public void OnPushResume()
	{
		OnButtonPush(
			delegate {
				App.GameControl.SendMessage("OnRequestClosePauseMenu");
				Close();
			}
		);
	}
}
