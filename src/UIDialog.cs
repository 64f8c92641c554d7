using System;

/// <summary>
/// Message dialog with one OK button (OnPushOK).
/// </summary>
public class UIDialog : UIController
{
	public UILabel MessageLabel;

	private Action m_Callback = null;

	/// <summary>
	/// Shows the text; the callback runs when OK is pushed.
	/// </summary>
	public void ShowOK(string text, Action callback)
	{
		MessageLabel.text = text;
		m_Callback = callback;
		Open();
	}

	public void OnPushOK()
	{
		OnButtonPush(
			delegate {
				Close();
				Action callback = m_Callback;
				m_Callback = null;
				if (callback != null)
				{
					callback();
				}
			}
		);
	}
}
