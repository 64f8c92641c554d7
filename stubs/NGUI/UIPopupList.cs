// Stand-in for the NGUI library: popup list, event delegates, localization and NGUITools.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup list of items; setting a new value runs onChange with current set to this list.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose onChange is running.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string m_Value;

	public string value
	{
		get { return m_Value; }
		set
		{
			if (m_Value == value)
			{
				return;
			}
			m_Value = value;
			UIPopupList previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}

/// <summary>
/// A callback kept in an NGUI event list.
/// </summary>
public class EventDelegate
{
	public delegate void Callback();

	private Callback m_Callback;

	public EventDelegate(Callback callback)
	{
		m_Callback = callback;
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}

	/// <summary>Runs every callback of the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
		{
			d.m_Callback();
		}
	}
}

/// <summary>
/// NGUI's localization: no language data is loaded here, so knownLanguages stays null.
/// </summary>
public static class Localization
{
	public static string[] knownLanguages;
	public static string language = "English";
}

/// <summary>
/// NGUI helpers.
/// </summary>
public static class NGUITools
{
	/// <summary>Activates or deactivates go (null is ignored).</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}
}
