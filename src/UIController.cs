using UnityEngine;
using System;

/// <summary>
/// Base of the NGUI popups: Open shows the popup's object, Close hides it, and ButtonLock keeps a
/// second push from running while the first one's action is under way.
/// </summary>
public class UIController : MonoBehaviour
{
	private bool m_ButtonLock = false;

	public bool ButtonLock
	{
		get { return m_ButtonLock; }
		set { m_ButtonLock = value; }
	}

	/// <summary>
	/// Shows the popup and releases the button lock.
	/// </summary>
	public virtual void Open()
	{
		m_ButtonLock = false;
		gameObject.SetActive(true);
	}

	public virtual void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs the action unless the buttons are locked, and locks them; the action or a later Open
	/// releases the lock.
	/// </summary>
	protected void OnButtonPush(Action action)
	{
		if (m_ButtonLock)
		{
			return;
		}
		m_ButtonLock = true;
		action();
	}
}
