/*
 * Fills an NGUI popup list with the localization system's known languages and selects the current
 * one. It then switches the active language whenever another entry is picked. If no languages are
 * known, the list keeps its authored items and only the change handler is hooked up.
 */
using UnityEngine;

/// <summary>
/// Language selection popup list, sample script
/// No need to add this script to your language selection list - the UIPopupList does everything :)
/// This is just an example to show how to detect changes in the list's value and do something with it.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// Steal all the languages, including ones waiting to be loaded from Streaming Assets.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			mList.value = Localization.language;
		}

		// Set this script as something to execute on list selection
		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange ()
	{
		Localization.language = UIPopupList.current.value;
	}
}
