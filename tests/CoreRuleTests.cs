using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Rules of a run under J3-J6 and J19: the quest level chosen by the time left, the clock's
/// limits, the warning frame and the move list behind the pile count and the rewind.
/// </summary>
public class CoreRuleTests : SceneTest
{
	/// <summary>
	/// As many picks as the levels allowed: each of the mode, of an allowed level, none twice
	/// (one quest a level and mode in the data); the tutorial is the triangle's level 0.
	/// </summary>
	[Theory]
	[InlineData(PieceManager.TYPE.TRIANGLE, 60f, false, "1")]
	[InlineData(PieceManager.TYPE.SQUARE, 50f, false, "1")]
	[InlineData(PieceManager.TYPE.HEXAGON, 49.9f, false, "1 2")]
	[InlineData(PieceManager.TYPE.TRIANGLE, 25f, false, "1 2")]
	[InlineData(PieceManager.TYPE.SQUARE, 24.9f, false, "2 3")]
	[InlineData(PieceManager.TYPE.HEXAGON, 0f, false, "2 3")]
	[InlineData(PieceManager.TYPE.TRIANGLE, 10f, true, "0")]
	public void QuestLevelFollowsTheTimeLeftWithoutRepeats(PieceManager.TYPE type, float time, bool tutorial, string levels)
	{
		QuestDataControl quests = Singleton<QuestDataControl>.I;
		SceneBuilder.Core.NowTutorial = tutorial;
		quests.QuestConstruct(type);
		string[] allowed = levels.Split(' ');
		List<QuestionDataList> picked = allowed.Select(l => quests.GetCurrentQuest(type, time)).ToList();
		Assert.All(picked, q => Assert.Equal(type, q.questSettingData.SettingType));
		Assert.Equal(allowed, picked.Select(q => q.questSettingData.SettingLevel.ToString()).OrderBy(l => l));
	}

	[Theory]
	[InlineData(-5f, 0f, 0f)]
	[InlineData(75f, 0f, 60f)]
	[InlineData(50f, 30f, 60f)]
	[InlineData(5f, -100f, 0f)]
	[InlineData(30f, -0.5f, 29.5f)]
	public void ClockStaysWithinZeroAndTheLimit(float set, float add, float left)
	{
		GameCoreControl core = SceneBuilder.Core;
		core.SetTime(set);
		core.AddTime(add);
		Assert.Equal(left, core.LimitTime);
		Assert.Equal(((int)left).ToString("D2"), core.TimeText.text);
	}

	[Fact]
	public void WarningFrameGlowsUnderTenSecondsAndClearsAtTimeUp()
	{
		ToStageSelect();
		StartRun("Triangle");
		GameCoreControl core = SceneBuilder.Core;
		core.SetTime(11f);
		Commands.Wait(0.5f);
		Assert.All(core.WarnningFrame, f => Assert.Equal(0f, f.SpriteObj.color.a));
		Commands.Wait(1.5f);
		Assert.All(core.WarnningFrame, f => Assert.True(f.SpriteObj.color.a > 0f));
		Commands.Wait(9.5f);
		Assert.Equal(0f, core.LimitTime);
		Assert.All(core.WarnningFrame, f => Assert.Equal(0f, f.SpriteObj.color.a));
	}

	/// <summary>
	/// A broken chain sets ProgressCount to 0 with its folds still listed; rewinding them keeps it
	/// at 0. (The tutorial's rewind button refuses, so the rewind is asked of the core directly.)
	/// </summary>
	[Fact]
	public void MoveListRefusesADuplicateAndRewindKeepsProgressAtZero()
	{
		ToStageSelect();
		StartRun("Triangle");
		GameCoreControl core = SceneBuilder.Core;
		DragPieces(10, 12, 15, 21, 20);
		Commands.Wait(1f);
		Assert.Equal(5, core.MoveList.Count);
		Assert.Equal(0, core.ProgressCount);
		Assert.False(core.AddMoveList(core.MoveList[2], null));
		Assert.Equal(5, core.PileCount);

		Assert.True(core.ReqReWind());
		Commands.Wait(3f);
		Assert.Empty(core.MoveList);
		Assert.Equal(0, core.ProgressCount);
		Assert.Equal("0", TextOf("PileText"));
		Assert.Equal("4", TextOf("Count"));
	}
}
