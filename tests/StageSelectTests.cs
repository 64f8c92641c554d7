/*
 * Drives the stage select's tower buttons and start button under different save flags, reading
 * positions from screen lines. Buttons scroll the view between towers and change the selected
 * mode. Which towers appear depends on the tutorial, clear and unlock flags. Starting climbs the
 * lit steps with one step sound each, fades out and opens the tutorial run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J2 tower select and J3 stage start, played on the stage select.</summary>
public class StageSelectTests : SceneTest
{
	/// <summary>The screen line of the shape of that name in the middle column (the tower in view).</summary>
	string Centre(string name)
	{
		// An x of 240 marks the middle column; the method returns null when no such shape is
		// there.
		return Screen().FirstOrDefault(l => l.StartsWith("shape " + name + " (240,"));
	}

	int Y(string line)
	{
		// For "shape Player (240, 65)", the text after ", " without the closing bracket gives 65.
		return int.Parse(line.Substring(line.IndexOf(", ") + 2).TrimEnd(')'));
	}

	[Fact]
	public void SelectButtonsRunToTowersSquareAfterTutorialHexagonAfterClearsAndDropsToRoot()
	{
		ToStageSelect();
		Assert.Null(Centre("Step_01"));
		Press("StageSelectUI/ButtonSquare");
		Commands.Wait(2f);
		Assert.Equal(PieceManager.TYPE.HEXAGON, SceneBuilder.Core.ModeSelect);
		Press("StageSelectUI/ButtonTriangle");
		Commands.Wait(2f);
		Assert.Equal(PieceManager.TYPE.TRIANGLE, SceneBuilder.Core.ModeSelect);
		Assert.Equal("shape Step_01 (240, 115)", Centre("Step_01"));

		CustomSaveData.save_field.tutorialFlag = CustomSaveData.save_field.triangleClear = true;
		SaveAndRestart();
		Press("Robby/ButtonStart");
		Commands.Wait(3f);
		// With only the triangle cleared, no step is in the middle column and no hexagon button is
		// shown.
		Assert.DoesNotContain(Screen(), l => l.StartsWith("shape Step_01 (240,") || l.StartsWith("button ButtonHexagon"));

		CustomSaveData.save_field.squareClear = CustomSaveData.save_field.hexagonUnlock = true;
		CustomSaveData.save_field.hexagonTotalScore = 1500;
		SaveAndRestart();
		Press("Robby/ButtonStart");
		Commands.Wait(3f);
		Assert.NotNull(Centre("Step_01"));
		Press("StageSelectUI/ButtonSquare");
		Commands.Wait(2f);
		Assert.Equal(PieceManager.TYPE.SQUARE, SceneBuilder.Core.ModeSelect);

		StartRun("Hexagon");
		Press("GameUI/ButtonTitle");
		Commands.Wait(3f);
		ToStageSelect();
		// After leaving a hexagon run by the title button, the player stands at the height of
		// Step_02.
		Assert.Equal(Y(Centre("Step_02")), Y(Centre("Player")));
		Press("StageSelectUI/ButtonHexagon");
		Commands.Wait(2f);
		Assert.Equal("shape Player (240, 65)", Centre("Player"));
		Assert.Equal(PieceManager.TYPE.HEXAGON, SceneBuilder.Core.ModeSelect);
	}

	[Fact]
	public void StartClimbsLitStepsFadesOutAndStartsTheTutorialRun()
	{
		CustomSaveData.save_field.triangleTotalScore = 1500;
		SaveAndRestart();
		ToStageSelect();
		Press("StageSelectUI/ButtonTriangle");
		Commands.Wait(2f);
		Press("StageSelectUI/ButtonStartTriangle");
		// Each lit step's hop ends before the next begins, and each sounds its step.
		HashSet<int> steps = new HashSet<int>();
		// Polls for 90 frames and collects the handles of STEP sounds; three distinct handles mean
		// three hops, each with its own sound.
		for (int i = 0; i < 1.5f * 60; i++) { Commands.Frames(1); steps.UnionWith(App.Sound.m_Object.Where(o => o.IsSoundName("STEP")).Select(o => o.GetHandle())); }
		Assert.Equal(3, steps.Count);
		Assert.Equal(Y(Centre("Step_02")), Y(Centre("Player")));
		WaitUntil(() => Screen().Any(l => l.StartsWith("shape FadeSprite")), 2f);
		Assert.Equal(GameCoreControl.STATE.STAGE_FADE_OUT, SceneBuilder.Core.GetCurrentStateNo());
		WaitUntil(() => SceneBuilder.Core.GetCurrentStateNo() == GameCoreControl.STATE.DRAG_START, 5f);

		Assert.Equal("60", TextOf("TimeText"));
		Assert.Equal("0", TextOf("PileText"));
		Assert.True(App.Sound.CheckPlay("GAME1"));
		Assert.DoesNotContain(Screen(), l => l.StartsWith("button ButtonSkip"));
		Assert.Contains(Screen(), l => l.StartsWith("shape Finger"));
		// In the tutorial these two drags leave the pile at 0, while the third path folds its five
		// pieces.
		DragPieces(18, 17);
		DragPieces(10, 9, 8, 11, 17);
		Commands.Wait(1f);
		Assert.Equal("0", TextOf("PileText"));
		DragPieces(10, 12, 15, 21, 20);
		Assert.Equal("5", TextOf("PileText"));

		// A finger given a single point rests on it.
		TutorialFinger finger = SceneBuilder.Core.FingerControl;
		finger.Clear();
		// With a single point, Play still returns true, and thirty frames run without an
		// exception, leaving the finger on that point.
		finger.AddPosition(Vector3.zero, 18);
		Assert.True(finger.Play());
		Assert.DoesNotContain("Exception", Log(() => Commands.Frames(30)));
		Assert.Equal(Vector3.zero, finger.transform.position);
	}
}
