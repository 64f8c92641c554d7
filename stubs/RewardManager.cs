// Plain stand-in for the reward/review service: the review request is shown in the game's dialog,
// the other calls are logged.
using UnityEngine;
using System;

/// <summary>
/// Review and SNS reward service.
/// </summary>
public class RewardManager : Singleton<RewardManager>
{
	/// <summary>
	/// Shows the review request text in the dialog; the callback runs on OK.
	/// </summary>
	public void ShowReviewRewardDialog(int kind, string text, Action callback)
	{
		App.UI.Dialog.ShowOK(text, callback);
	}

	public void CheckInstalledPackage()
	{
		Debug.Log("RewardManager.CheckInstalledPackage");
	}

	public void UpdateSNSPostDate()
	{
		Debug.Log("RewardManager.UpdateSNSPostDate");
	}
}
