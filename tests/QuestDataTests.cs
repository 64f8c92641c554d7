/*
 * Checks the game data through play. For the square and hexagon towers, save flags open the first
 * quest, and three given piece chains clear it. Every listed music track and sound effect must
 * play, and every message key must give a non-empty text.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game data: the first square and hexagon quests clear by folding along their paths,
/// every sound the code plays has a clip and every message it asks for has a text.</summary>
public class QuestDataTests : SceneTest
{
	[Theory]
	[InlineData("Square", new[] { 10, 5, 0, 1, 2, 3, 4, 9, 8 }, new[] { 13, 18, 17, 12, 7, 6, 11, 16, 15, 20 }, new[] { 21, 22, 23, 24, 19, 14 })]
	[InlineData("Hexagon", new[] { 6, 10, 5, 0 }, new[] { 18, 24, 19, 13, 14, 8, 9, 4, 3, 2 }, new[] { 22, 16, 20, 15, 11, 17, 12, 7, 1 })]
	public void FirstQuestClearsAlongItsPaths(string tower, int[] a, int[] b, int[] c)
	{
		SaveData.SystemSaveData.PlayCount = 1;
		CustomSaveData.save_field.tutorialFlag = CustomSaveData.save_field.triangleClear = CustomSaveData.save_field.squareClear = true;
		CustomSaveData.save_field.hexagonUnlock = true;
		SaveAndRestart();
		Press("Robby/ButtonStart");
		Commands.Wait(3f);
		StartRun(tower);
		Assert.Equal(3, Screen().Count(l => l.Contains("\" Count (")));
		DragPieces(a);
		DragPieces(b);
		DragPieces(c);
		Commands.Wait(2.5f);
		Assert.Equal((a.Length + b.Length + c.Length).ToString(), TextOf("PileText"));
		// Once the quest is cleared, the state is back at DRAG_START and at least three count
		// labels are shown.
		Assert.Equal(GameCoreControl.STATE.DRAG_START, SceneBuilder.Core.GetCurrentStateNo());
		Assert.True(Screen().Count(l => l.Contains("\" Count (")) >= 3);
	}

	[Fact]
	public void EverySoundPlayedHasAClipAndEveryMessageAText()
	{
		foreach (string bgm in new[] { "STAGE_SELECT", "OPENING", "GAME1", "GAME2", "GAME3" })
		{
			App.Sound.PlayBGM(bgm, 0f);
			Assert.True(App.Sound.CheckPlay(bgm), bgm);
		}
		foreach (string se in new[] { "PATARI", "OK", "CANCEL", "RETRY", "OUT", "RUN", "STEP", "START", "ARRIVAL", "BREAK1", "BREAK2", "RESULT" })
		{
			// PlaySE must return a positive value for each of these names.
			Assert.True(App.Sound.PlaySE(se) > 0, se);
		}
		// Every name of both message enums, plus the extra HEXAGON key, must map to a non-empty
		// text.
		foreach (string key in Enum.GetNames(typeof(Message.Game_msg)).Concat(Enum.GetNames(typeof(Message.Common_msg))).Append("HEXAGON"))
		{
			Assert.False(string.IsNullOrEmpty(App.UI.GetGameMessage(key)), key);
		}
	}
}
