// Plain stand-in for the Google Play game services plugin: achievements are only logged.
using UnityEngine;

/// <summary>
/// Achievement service; unlocks are logged.
/// </summary>
public class GooglePlayGameService : Singleton<GooglePlayGameService>
{
	public void UnlockAchievement(string id, float percent)
	{
		Debug.Log("GooglePlayGameService.UnlockAchievement " + id + " " + percent);
	}
}
