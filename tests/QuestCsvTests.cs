/*
 * Points Application.dataPath at a fresh temp folder where name 000 is already taken, then checks
 * that the writer fills 001 and leaves 000 untouched.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J18: the quest CSV writer picks the first free file name and appends lines to it.</summary>
public class QuestCsvTests
{
	[Fact]
	public void WriterPicksFirstFreeFileAndAppendsLines()
	{
		string saved = Application.dataPath;
		string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		string dir = Path.Combine(root, "Game", "Resources", "QuestionDataList");
		Directory.CreateDirectory(dir);
		// Taking 000 forces the writer to move on to the next number.
		File.WriteAllText(Path.Combine(dir, "QuestionDataList000_QuestionDataList000_param.csv"), "taken\n");
		try
		{
			Application.dataPath = root;
			InputEditor writer = new InputEditor();
			writer.init();
			writer.write("1,2,3");
			// Passing false leaves the line open, so the next write completes it as "4,5".
			writer.write("4,", false);
			writer.write("5");
			Assert.Equal(new[] { "1,2,3", "4,5" }, File.ReadAllLines(Path.Combine(dir, "QuestionDataList001_QuestionDataList001_param.csv")));
			Assert.Equal("taken\n", File.ReadAllText(Path.Combine(dir, "QuestionDataList000_QuestionDataList000_param.csv")));
		}
		finally
		{
			Application.dataPath = saved;
			Directory.Delete(root, true);
		}
	}
}
