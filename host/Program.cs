using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: stands in for the Unity player. It builds the scene, then reads one command a line
/// from standard input and runs frames of 1/60 s; the end of the input quits.
/// </summary>
public static class Program
{
	/// <summary>Environment variable naming the folder that keeps the save data (PlayerPrefs).</summary>
	public const string DataDirVariable = "GAME_DATA_DIR";

	/// <summary>Environment variable that points the game's API address (Property.ApiUrl) elsewhere, e.g. at this machine.</summary>
	public const string ApiUrlVariable = "GAME_API_URL";

	/// <summary>Points the save data at its folder, builds the scene and runs the commands.</summary>
	public static int Main(string[] args)
	{
		string dir = Environment.GetEnvironmentVariable(DataDirVariable);
		if (string.IsNullOrEmpty(dir))
		{
			dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FoldGameHost");
		}
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		string api = Environment.GetEnvironmentVariable(ApiUrlVariable);
		if (!string.IsNullOrEmpty(api))
		{
			Property.ApiUrl = api;
		}

		SceneBuilder.Build();
		Commands.Frames(2);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Commands.Run(line, Console.Out);
			}
			catch (Exception e)
			{
				Console.Out.WriteLine("error: " + e.Message);
			}
		}
		EngineHost.Quit();
		return 0;
	}
}

/// <summary>
/// The player's commands (one a line), shared by the program and the tests. Screen coordinates are
/// Unity's: pixels from the bottom left.
/// </summary>
public static class Commands
{
	/// <summary>Length of one frame.</summary>
	public const float FrameTime = 1f / 60f;

	/// <summary>Frames run after a press, a release and at each point of a drag.</summary>
	public const int HoldFrames = 3;

	/// <summary>
	/// Runs one command: tap X Y; drag X1 Y1 X2 Y2 ...; down X Y; move X Y; up; key escape; pause;
	/// resume; wait SECONDS; screen. Blank lines and lines starting with # are skipped. Returns false
	/// for an unknown command (reported on output).
	/// </summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) { return true; }
		switch (w[0].ToLowerInvariant())
		{
		case "tap": Tap(F(w, 1), F(w, 2)); return true;
		case "drag":
			List<Vector2> points = new List<Vector2>();
			for (int i = 1; i + 1 < w.Length; i += 2) { points.Add(new Vector2(F(w, i), F(w, i + 1))); }
			Drag(points.ToArray());
			return true;
		case "down": EngineHost.PointerDown(F(w, 1), F(w, 2)); Frames(1); return true;
		case "move": EngineHost.PointerMove(F(w, 1), F(w, 2)); Frames(1); return true;
		case "up": EngineHost.PointerUp(); Frames(1); return true;
		case "key":
			if (w.Length > 1 && w[1].ToLowerInvariant() == "escape") { EngineHost.PressKey(KeyCode.Escape); Frames(2); return true; }
			break;
		case "pause": EngineHost.ApplicationPause(true); Frames(1); return true;
		case "resume": EngineHost.ApplicationPause(false); Frames(1); return true;
		case "wait": Wait(F(w, 1)); return true;
		case "screen": PrintScreen(output); return true;
		}
		output.WriteLine("unknown command: " + line.Trim());
		return false;
	}

	/// <summary>Runs n frames of 1/60 s.</summary>
	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) { EngineHost.RunFrame(FrameTime); }
	}

	/// <summary>Runs frames of 1/60 s for the given seconds (at least one).</summary>
	public static void Wait(float seconds)
	{
		Frames(Math.Max(1, (int)Math.Round(seconds / FrameTime)));
	}

	/// <summary>Presses and releases at one point, with frames between.</summary>
	public static void Tap(float x, float y)
	{
		EngineHost.PointerDown(x, y);
		Frames(HoldFrames);
		EngineHost.PointerUp();
		Frames(HoldFrames);
	}

	/// <summary>
	/// Presses at the first point, moves through the others in steps of at most 10 pixels (one frame
	/// each, a few frames at every point), then releases.
	/// </summary>
	public static void Drag(params Vector2[] points)
	{
		if (points.Length == 0) { return; }
		EngineHost.PointerDown(points[0].x, points[0].y);
		Frames(HoldFrames);
		for (int i = 1; i < points.Length; i++)
		{
			Vector2 a = points[i - 1], b = points[i];
			int steps = Math.Max(1, (int)Math.Ceiling(Vector2.Distance(a, b) / 10f));
			for (int s = 1; s <= steps; s++)
			{
				Vector2 p = Vector2.Lerp(a, b, s / (float)steps);
				EngineHost.PointerMove(p.x, p.y);
				Frames(1);
			}
			Frames(HoldFrames);
		}
		EngineHost.PointerUp();
		Frames(HoldFrames);
	}

	/// <summary>Prints what the screen shows, one line each.</summary>
	public static void PrintScreen(TextWriter output)
	{
		foreach (string s in EngineHost.ScreenLines()) { output.WriteLine(s); }
		output.WriteLine("--");
	}

	static float F(string[] w, int i)
	{
		if (i >= w.Length) { throw new ArgumentException("missing number in: " + string.Join(" ", w)); }
		return float.Parse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture);
	}
}
