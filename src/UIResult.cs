/*
 * Shows the end-of-run result screen and records the run. When opened it restarts its own fade-in
 * and adds the run's pile count to the selected shape's running total in CustomSaveData. It then
 * raises that shape's high score if beaten, fills the score labels, plays the result sound and
 * shows or hides the new-record sprite. Next it bumps the play count, saves both save stores and
 * unlocks Google Play achievements from the updated values, and with a user name set it may send
 * ranking data. Close stops the sound whose handle Open stored.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class UIResult : UIRetryMenuBase
{
	/// <summary>
	/// Sound effect handle returned by PlaySE in Open; Close passes it to StopSE and then resets it
	/// to zero.
	/// </summary>
	private int handle = 0;

	[SerializeField]private UILabel m_Score = null;
	[SerializeField]private UILabel m_HighScore = null;
	[SerializeField]private TweenAlpha m_Tween = null;
	[SerializeField]private UISprite m_NewRecord = null;

	public override void Open()
	{
		// The serialized reference is replaced by the TweenAlpha on this object, and tweenFactor
		// is reset to 0 before Play so every open fades from the start.
		m_Tween = GetComponent<TweenAlpha>();
		if (m_Tween != null)
		{
			m_Tween.tweenFactor = 0f;
			m_Tween.Play();
		}

		base.Open();

		// At most one of the three branches below runs, since each compares ModeSelect with a
		// different shape. The matching one adds PileCount to that shape's total and replaces the
		// best only when strictly greater: with best 40, a pile of 40 is no record, while 41 sets
		// best 41 and IsHighScore. If none match, m_HighScore keeps its previous text.
		var IsHighScore = false;
		if (Singleton<GameCoreControl>.I.ModeSelect == PieceManager.TYPE.TRIANGLE)
		{
			CustomSaveData.save_field.triangleTotalScore += Singleton<GameCoreControl>.I.PileCount;
			if (CustomSaveData.save_field.triangleHighScore < Singleton<GameCoreControl>.I.PileCount)
			{
				CustomSaveData.save_field.triangleHighScore = Singleton<GameCoreControl>.I.PileCount;
				IsHighScore = true;
			}
			m_HighScore.text = CustomSaveData.save_field.triangleHighScore.ToString();
		}
		if (Singleton<GameCoreControl>.I.ModeSelect == PieceManager.TYPE.SQUARE)
		{
			CustomSaveData.save_field.squareTotalScore += Singleton<GameCoreControl>.I.PileCount;
			if (CustomSaveData.save_field.squareHighScore < Singleton<GameCoreControl>.I.PileCount)
			{
				CustomSaveData.save_field.squareHighScore = Singleton<GameCoreControl>.I.PileCount;
				IsHighScore = true; 
			}
			m_HighScore.text = CustomSaveData.save_field.squareHighScore.ToString();
		}
		if (Singleton<GameCoreControl>.I.ModeSelect == PieceManager.TYPE.HEXAGON)
		{
			CustomSaveData.save_field.hexagonTotalScore += Singleton<GameCoreControl>.I.PileCount;
			if (CustomSaveData.save_field.hexagonHighScore < Singleton<GameCoreControl>.I.PileCount)
			{
				CustomSaveData.save_field.hexagonHighScore = Singleton<GameCoreControl>.I.PileCount;
				IsHighScore = true;
			}
			m_HighScore.text = CustomSaveData.save_field.hexagonHighScore.ToString();
		}

		m_Score.text = Singleton<GameCoreControl>.I.PileCount.ToString();

		// Everything else is stopped so the result effect plays alone, and its handle is kept for
		// Close.
		App.Sound.StopAll();
		handle = App.Sound.PlaySE("RESULT");

		if (IsHighScore)
		{
			m_NewRecord.gameObject.SetActive(true);
		}
		else
		{
			m_NewRecord.gameObject.SetActive(false);
		}

		// Runs after the totals and high score above are updated, so the saved data includes this
		// run.
		UpdateSaveData();

		// The thresholds checked there read the totals already raised by this run.
		UnlockAchievements();

		// Ranking data is only built and sent when a user name exists. The CurrentRankingPoint
		// check comes after the message, so the value held after that request decides whether
		// sendData runs.
		if (!string.IsNullOrEmpty(SaveData.SystemSaveData.UserName))
		{
			App.GameControl.SendMessage("OnRequestCreateRankingSendData");
		    if (SaveData.SystemSaveData.CurrentRankingPoint != RankingController.ERROR_SCORE)
		    {
		        App.Ranking.sendData();
		    }
		}
	}

	public override void Close()
	{
		App.Sound.StopSE(handle);
		handle = 0;

		base.Close();
	}

	private void UpdateSaveData()
	{
		// Open is the caller shown here, so this counts one play per result screen opened.
		++SaveData.SystemSaveData.PlayCount;

		SaveData.Save();
		CustomSaveData.Save();
	}

	private void UnlockAchievements()
	{
		// Each check is independent and runs on every result, so an achievement already reached is
		// unlocked again each time, always with 100 as the second argument. Pile checks use this
		// run's PileCount only, so a pile of 250 meets the 100 and 200 thresholds but not 300.
		// Total checks use the per-shape running totals.
		if(CustomSaveData.save_field.tutorialFlag){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_01",100);
		}

		//100pileup
		if(Singleton<GameCoreControl>.I.PileCount >=100){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_02",100);
		}
		
		//200pileup
		if(Singleton<GameCoreControl>.I.PileCount >=200){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_03",100);
		}

		//300pileup
		if(Singleton<GameCoreControl>.I.PileCount >=300){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_04",100);
		}

		//stage 1 clear
		if(CustomSaveData.save_field.triangleClear){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_05",100);
		}

		//stage 2 clear
		if(CustomSaveData.save_field.squareClear){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_06",100);
		}

		//stage 3 clear
		if(CustomSaveData.save_field.hexagonClear){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_07",100);
		}


		//triangle total 1000
		if(CustomSaveData.save_field.triangleTotalScore >= 1000){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_08",100);
		}
		//triangle total 3000
		if(CustomSaveData.save_field.triangleTotalScore >= 3000){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_09",100);
		}
		//triangle total 10000
		if(CustomSaveData.save_field.triangleTotalScore >= 10000){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_10",100);
		}

		//Square total 1000
		if(CustomSaveData.save_field.squareTotalScore >= 1000){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_11",100);
		}
		//Square total 3000
		if(CustomSaveData.save_field.squareTotalScore >= 3000){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_12",100);
		}
		//Square total 10000
		if(CustomSaveData.save_field.squareTotalScore >= 10000){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_13",100);
		}

		//Hexagon total 1000
		if(CustomSaveData.save_field.hexagonTotalScore >= 1000){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_14",100);
		}
		//Hexagon total 3000
		if(CustomSaveData.save_field.hexagonTotalScore >= 3000){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_15",100);
		}
		//Hexagon total 15000
		if(CustomSaveData.save_field.hexagonTotalScore >= 15000){
			Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("YOUR_ACHIEVEMENT_ID_16",100);
		}

	}

	public void OnPushTitle()
	{
		// Time scale is restored to normal before the stage select fade flow starts.
		Time.timeScale = 1;
		OnPushStageSelect();
	}
	
	public void OnPushRestart()
	{
		// While the screen is dark the game is paused, the core restarts and this screen closes;
		// then it fades back in with an empty callback.
		App.UI.FadeOut(delegate
			{
				GameController.IsPause = true;
				Singleton<GameCoreControl>.I.Restart();
				Close();
				App.UI.FadeIn(delegate { }, 1.0f);
			}, 1.0f);
	}
}
