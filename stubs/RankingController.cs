// Plain stand-in for the online ranking service: nothing is sent, the data is logged.
using UnityEngine;

/// <summary>
/// Ranking service behind App.Ranking.
/// </summary>
public class RankingController : Singleton<RankingController>
{
	/// <summary>
	/// Ranking point meaning "no score to send".
	/// </summary>
	public const int ERROR_SCORE = -1;

	public void sendData()
	{
		Debug.Log("RankingController.sendData " + SaveData.SystemSaveData.UserName + " " + SaveData.SystemSaveData.CurrentRankingPoint);
	}
}
