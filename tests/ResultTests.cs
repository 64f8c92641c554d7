/*
 * Lets runs end by timeout and checks the result popup: score, best and new-record badge, plus the
 * achievement and ranking lines in the log. It also checks that totals and the play count are
 * saved, and that the restart and stage-select buttons work.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J6 time up and J7 result actions: the run's end, the result popup and its two buttons.</summary>
public class ResultTests : SceneTest
{
	GameCoreControl.STATE State { get { return SceneBuilder.Core.GetCurrentStateNo(); } }

	/// <summary>Lets the clock run out and waits for the result popup.</summary>
	void RunOutOfTime()
	{
		// The 70-second limit covers the 60 seconds a run starts with. Two frames after RESULT the
		// TIME UP text is present, and the popup follows within three seconds.
		WaitUntil(() => State == GameCoreControl.STATE.RESULT, 70f);
		Commands.Frames(2);
		Assert.Equal("TIME UP", TextOf("TimeUp"));
		WaitUntil(() => Screen().Contains("shape Result (240, 400)"), 3f);
	}

	[Fact]
	public void TimeUpShowsPileBestAndNewRecordSavesTotalsAndReportsToServices()
	{
		SaveData.SystemSaveData.UserName = "tester";
		string log = Log(() =>
		{
			ToStageSelect();
			StartRun("Triangle");
			// The two chains fold 5 and 11 pieces, so the pile and the score are 16.
			DragPieces(10, 12, 15, 21, 20);
			DragPieces(18, 17, 11, 8, 9, 3, 2, 4, 7, 13, 14);
			RunOutOfTime();
		});
		Assert.Equal("16", TextOf("LabelScore"));
		Assert.Equal("16", TextOf("LabelHighScore"));
		Assert.Contains(Screen(), l => l.StartsWith("shape NewRecord"));
		Assert.Contains("GooglePlayGameService.UnlockAchievement YOUR_ACHIEVEMENT_ID_01 100", log);
		Assert.Contains("RankingController.sendData tester", log);

		Restart();
		// Checked after Restart, so these values come from the saved data.
		Assert.Equal(16, CustomSaveData.save_field.triangleTotalScore);
		Assert.Equal(16, CustomSaveData.save_field.triangleHighScore);
		Assert.Equal(2, SaveData.SystemSaveData.PlayCount);
	}

	[Fact]
	public void RestartPlaysTheModeAgainAndStageSelectAsksForAReviewAfterTheSecondPlay()
	{
		SaveData.SystemSaveData.PlayCount = 1;
		CustomSaveData.save_field.tutorialFlag = true;
		// A stored best of 30 beats the 6 this test scores, so no new record is shown and the best
		// stays 30.
		CustomSaveData.save_field.squareHighScore = 30;
		SaveAndRestart();
		Press("Robby/ButtonStart");
		Commands.Wait(3f);
		StartRun("Square");
		RunOutOfTime();

		Press("Result/ButtonRestart");
		WaitUntil(() => State == GameCoreControl.STATE.DRAG_START, 5f);
		Assert.DoesNotContain(Screen(), l => l.StartsWith("shape Result "));
		Assert.Equal(PieceManager.TYPE.SQUARE, SceneBuilder.Core.ModeSelect);
		Assert.Equal("0", TextOf("PileText"));
		Assert.Equal("60", TextOf("TimeText"));
		Assert.True(App.Sound.CheckPlay("GAME2"));

		DragPieces(21, 22, 23, 24, 19, 14);
		RunOutOfTime();
		Assert.Equal("6", TextOf("LabelScore"));
		Assert.Equal("30", TextOf("LabelHighScore"));
		// The total is only 6 because the first timed-out run folded nothing.
		Assert.Equal(6, CustomSaveData.save_field.squareTotalScore);
		Assert.DoesNotContain(Screen(), l => l.StartsWith("shape NewRecord"));
		Press("Result/ButtonStageSelect");
		Commands.Wait(3f);
		Assert.Equal(GameCoreControl.STATE.STAGE_SELECT, State);
		Assert.Contains(Screen(), l => l.StartsWith("button ButtonStartSquare"));
		Assert.Contains(Screen(), l => l.StartsWith("text \"" + App.UI.GetGameMessage(Message.Game_msg.HINT_REVIEW) + "\""));
	}
}
