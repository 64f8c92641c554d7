using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the tests that play: each test gets the scene that host/ builds, with a save folder of
/// its own, and quits it afterwards so the singletons start over.
/// </summary>
public abstract class SceneTest : IDisposable
{
	/// <summary>The save folder of this test.</summary>
	protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected SceneTest()
	{
		Directory.CreateDirectory(DataDir);
		// The result's ads ask this machine, where nothing answers (AdsTests serves its own).
		Property.ApiUrl = "http://127.0.0.1:9/";
		Build();
	}

	/// <summary>Builds the scene over this test's save folder and runs the first frames.</summary>
	protected void Build()
	{
		Application.persistentDataPath = DataDir;
		SceneBuilder.Build();
		Commands.Frames(2);
	}

	/// <summary>Quits and builds again over the same save folder: the next start of the game.</summary>
	protected void Restart()
	{
		EngineHost.Quit();
		Build();
	}

	public void Dispose()
	{
		EngineHost.Quit();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}

	/// <summary>Runs host commands, one a line, and returns what they printed.</summary>
	protected string Play(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines) { Commands.Run(line, output); }
		return output.ToString();
	}

	/// <summary>Runs the action and returns what it wrote to the console (log lines, opened addresses).</summary>
	protected static string Log(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(old); }
		return log.ToString();
	}

	/// <summary>Runs frames until the condition holds (at most the given seconds).</summary>
	protected static void WaitUntil(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++) { Commands.Frames(1); }
	}

	/// <summary>Saves the (edited) save data and starts the game again over it.</summary>
	protected void SaveAndRestart()
	{
		SaveData.Save();
		CustomSaveData.Save();
		Restart();
	}

	/// <summary>What the screen shows now.</summary>
	protected List<string> Screen()
	{
		return EngineHost.ScreenLines();
	}

	/// <summary>The text that the screen shows on the object of that name, or null.</summary>
	protected string TextOf(string name)
	{
		string line = Screen().FirstOrDefault(l => l.StartsWith("text \"") && l.Contains("\" " + name + " ("));
		return line == null ? null : line.Substring(6, line.IndexOf("\" " + name + " (") - 6);
	}

	/// <summary>Taps the button of that name in SceneBuilder.Buttons ("Owner/Button").</summary>
	protected void Press(string button)
	{
		Vector2 p = SceneBuilder.Buttons[button];
		Commands.Tap(p.x, p.y);
	}

	/// <summary>From the lobby to the stage select: the start button, then the first run's opening.</summary>
	protected void ToStageSelect()
	{
		Press("Robby/ButtonStart");
		Commands.Wait(9f);
	}

	/// <summary>Picks a tower on the stage select and starts its quest run.</summary>
	protected void StartRun(string tower)
	{
		if (SceneBuilder.Core.ModeSelect.ToString() != tower.ToUpperInvariant())
		{
			Press("StageSelectUI/Button" + tower);
			Commands.Wait(2f);
		}
		Press("StageSelectUI/ButtonStart" + tower);
		Commands.Wait(5f);
	}

	/// <summary>Drags through the pieces of these numbers, centre to centre.</summary>
	protected void DragPieces(params int[] numbers)
	{
		Commands.Drag(numbers.Select(n => SceneBuilder.PieceScreenPos(n).Value).ToArray());
	}
}
