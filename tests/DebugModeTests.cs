using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// J13: in a debug build (Property.release false) with the custom flag on, the lobby's start opens
/// the settings screen (kind, type, points, minimum path) and the quest picker, and START makes a
/// random stage with StageCreate that is played and cleared.
/// </summary>
public class DebugModeTests : SceneTest
{
	/// <summary>Taps the GUI button showing that text.</summary>
	void TapGui(string text)
	{
		Match m = Regex.Match(string.Join("\n", Screen()), "gui-button \"" + Regex.Escape(text) + "\" \\((\\d+), (\\d+)\\)");
		Assert.True(m.Success, "no GUI button " + text);
		Commands.Tap(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value));
	}

	/// <summary>The counts that the board's pieces show.</summary>
	string[] BoardCounts()
	{
		return Screen().Where(l => l.StartsWith("text") && l.Contains("\" Count (")).Select(l => l.Split('"')[1]).ToArray();
	}

	[Fact]
	public void SettingsPickerAndARandomStagePlayedAndCleared()
	{
		bool release = Property.release;
		try
		{
			Property.release = false;
			SaveData.SystemSaveData.PlayCount = 1;
			SaveData.Save();
			Restart();
			SceneBuilder.Core.CustomFlag = true;
			Press("Robby/ButtonStart");
			Commands.Wait(3f);

			// The kind's and the type's ">>", then their "<<".
			Commands.Tap(384, 320);
			Commands.Tap(384, 160);
			Assert.Contains(Screen(), l => l.StartsWith("gui-button \"KIND:KIND_02\""));
			Assert.Contains(Screen(), l => l.StartsWith("gui-button \"TYPE:SQUARE\""));
			Commands.Tap(96, 320);
			Commands.Tap(96, 160);
			for (int i = 0; i < 4; i++) { TapGui("Set Point:" + (i + 3)); }
			TapGui("Min Path Count:1");
			string[] settings = { "KIND:KIND_01", "TYPE:TRIANGLE", "Set Point:1", "Min Path Count:2" };
			Assert.All(settings, s => Assert.Contains(Screen(), l => l.StartsWith("gui-button \"" + s + "\"")));

			TapGui("SELECT");
			Assert.Contains(Screen(), l => l.StartsWith("gui-button \"" + Singleton<QuestDataControl>.I.QuestionAroundObj.Param[0].QuestionAssetName + "\""));
			TapGui("Settings");
			TapGui("START");
			Commands.Wait(2f);

			// One piece whose path, by StageCreate's marks, runs from Count - 1 down to 0.
			var cells = SceneBuilder.Core.TempList;
			int[] path = cells.Where(c => c.Count > 0).Concat(cells.Where(c => c.EnableCount >= 0).OrderByDescending(c => c.EnableCount)).Select(c => c.Number).ToArray();
			Assert.Equal(new[] { (path.Length - 1).ToString() }, BoardCounts());
			DragPieces(path);
			Commands.Wait(1f);
			Assert.Equal(path.Length.ToString(), TextOf("PileText"));
			Assert.Equal("60", TextOf("TimeText"));
			Assert.NotSame(cells, SceneBuilder.Core.TempList);
			Assert.Single(BoardCounts());

			// After a round trip through Settings, the picker loads the quest picked, the second on its
			// page: Triangle2, pieces of 10, 2 and 4.
			Restart();
			SceneBuilder.Core.CustomFlag = true;
			Press("Robby/ButtonStart");
			Commands.Wait(3f);
			TapGui("SELECT");
			TapGui("Settings");
			TapGui("SELECT");
			TapGui("Triangle2");
			Commands.Wait(2f);
			Assert.Equal(new[] { "10", "2", "4" }, BoardCounts().OrderBy(c => c));
		}
		finally
		{
			Property.release = release;
		}
	}
}
