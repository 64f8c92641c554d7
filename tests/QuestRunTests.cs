/*
 * Plays the first non-tutorial triangle quest with the pointer. Each fold raises the pile and the
 * fold-sound pitch, and an early release unwinds them. A full chain triggers a break effect and
 * sound, and a late clear raises the setting level. With release off, retry undoes all folds and
 * skip advances the stage.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>J4 fold and J5 rewind and skip buttons, played on the first non-tutorial triangle quest
/// (pieces 10 and 21 with count 7; 10-12-15-14-13-7-4-2 and 21-20-18-17-11-8-9-3 clear it).</summary>
public class QuestRunTests : SceneTest
{
	/// <summary>
	/// Each chain folds its eight pieces, and together they clear the quest with a pile of 16.
	/// </summary>
	static readonly int[] ChainA = { 10, 12, 15, 14, 13, 7, 4, 2 }, ChainB = { 21, 20, 18, 17, 11, 8, 9, 3 };

	/// <summary>Second start of the game with the tutorial done, then a triangle run.</summary>
	void StartTriangleRun()
	{
		SaveData.SystemSaveData.PlayCount = 1;
		CustomSaveData.save_field.tutorialFlag = true;
		SaveAndRestart();
		Press("Robby/ButtonStart");
		Commands.Wait(3f);
		StartRun("Triangle");
	}

	/// <summary>Moves the pressed pointer from one piece to the next in ten steps.</summary>
	void MoveOn(int from, int to)
	{
		Vector2 a = SceneBuilder.PieceScreenPos(from).Value, b = SceneBuilder.PieceScreenPos(to).Value;
		// One frame per step lets the game see each intermediate pointer position, and the three
		// extra frames let the fold register before the assertions.
		for (int s = 1; s <= 10; s++) { Vector2 q = Vector2.Lerp(a, b, s / 10f); EngineHost.PointerMove(q.x, q.y); Commands.Frames(1); }
		Commands.Frames(3);
	}

	/// <summary>Pitch of the fold sound last played (its audio source).</summary>
	static float FoldPitch()
	{
		// The pitch is read by reflection from the private m_AudioSource field, and the maximum
		// over all PATARI objects is taken.
		FieldInfo source = typeof(SoundObject).GetField("m_AudioSource", BindingFlags.NonPublic | BindingFlags.Instance);
		return App.Sound.m_Object.Where(o => o.IsSoundName("PATARI")).Max(o => ((AudioSource)source.GetValue(o)).pitch);
	}

	int Counts(string count)
	{
		// Counts("7") is 2 at the start, one for each starting piece.
		return Screen().Count(l => l.StartsWith("text \"" + count + "\" Count ("));
	}

	[Fact]
	public void FoldsCountDownPileUpBreakRewindEarlyReleaseAndLeadToALevelByTimeLeft()
	{
		StartTriangleRun();
		Vector2 p10 = SceneBuilder.PieceScreenPos(10).Value;
		EngineHost.PointerDown(p10.x, p10.y);
		MoveOn(10, 12);
		Assert.Equal("1", TextOf("PileText"));
		Assert.Equal(1, Counts("6"));
		// The pitch rises by 0.05 per fold: 1.05 after one fold and 1.1 after two.
		Assert.Equal(1.05f, FoldPitch(), 3);
		MoveOn(12, 15);
		Assert.Equal("2", TextOf("PileText"));
		Assert.Equal(1, Counts("5"));
		Assert.Equal(1.1f, FoldPitch(), 3);
		// Releasing mid-chain resets the pile to 0 and both counts to 7.
		Play("up", "wait 1");
		Assert.Equal("0", TextOf("PileText"));
		Assert.Equal(2, Counts("7"));

		DragPieces(ChainA);
		Assert.Equal("8", TextOf("PileText"));
		Assert.Equal(1, Counts("7"));
		Assert.Contains(Screen(), l => l.StartsWith("shape ClashEffect_00_blue(Clone)"));
		Assert.True(App.Sound.CheckPlay("BREAK1"));

		// Waits up to 40 seconds until less than 25 remain, so the second chain clears late.
		WaitUntil(() => SceneBuilder.Core.LimitTime < 25f, 40f);
		DragPieces(ChainB);
		Commands.Wait(2.5f);
		Assert.Equal(GameCoreControl.STATE.DRAG_START, SceneBuilder.Core.GetCurrentStateNo());
		Assert.Equal("16", TextOf("PileText"));
		Assert.True(SceneBuilder.Core.QuestSettingData.SettingLevel >= 2);
		Assert.True(Screen().Count(l => l.Contains("\" Count (")) >= 3);
	}

	[Fact]
	public void RewindUndoesEveryFoldAndSkipStartsTheNextQuestInDebugBuilds()
	{
		bool release = Property.release;
		try
		{
			// Skip is exercised with release off, and the original value is restored in finally.
			Property.release = false;
			StartTriangleRun();
			Assert.Equal("Triangle1", TextOf("StageText"));
			DragPieces(ChainA);
			Assert.Equal("8", TextOf("PileText"));
			Press("GameUI/ButtonRetry");
			Commands.Wait(2f);
			Assert.Equal("0", TextOf("PileText"));
			Assert.Equal(2, Counts("7"));

			WaitUntil(() => SceneBuilder.Core.LimitTime < 45f, 20f);
			Press("GameUI/ButtonSkip");
			Commands.Wait(2f);
			Assert.Equal(GameCoreControl.STATE.DRAG_START, SceneBuilder.Core.GetCurrentStateNo());
			Assert.Equal("Triangle2", TextOf("StageText"));
		}
		finally
		{
			Property.release = release;
		}
	}
}
