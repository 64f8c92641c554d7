using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// J11: the music cross-fades by screen, the effects play and stop, each fold sounds higher, all
/// stops at the result, and the save data's BGM and SE switches are obeyed. J12: progress and
/// settings persist from one run of the game to the next.
/// </summary>
public class SoundSaveTests : SceneTest
{
	static readonly FieldInfo SourceField = typeof(SoundObject).GetField("m_AudioSource", BindingFlags.NonPublic | BindingFlags.Instance);

	/// <summary>The audio sources that sound now: what the player hears.</summary>
	List<AudioSource> Heard()
	{
		return App.Sound.m_Object.Select(o => (AudioSource)SourceField.GetValue(o)).Where(a => a != null).ToList();
	}

	/// <summary>The music heard now as "clip volume", or null.</summary>
	string Music()
	{
		AudioSource a = Heard().FirstOrDefault(s => s.loop && s.isPlaying);
		return a == null ? null : a.clip.name + " " + a.volume.ToString("0.0");
	}

	/// <summary>Runs frames until the result popup shows (the 60 s clock runs out first).</summary>
	void WaitForResult()
	{
		for (int i = 0; i < 70 * 60 && !App.UI.Result.gameObject.activeSelf; i++) { Commands.Frames(1); }
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void MusicAndEffectsFollowThePlayAndTheSwitches(bool bgm, bool se)
	{
		SaveData.SystemSaveData.BGEnabled = bgm;
		SaveData.SystemSaveData.SEEnabled = se;
		SaveData.Save();
		Restart();
		ToStageSelect();
		Assert.Equal(bgm ? "STAGE_SELECT 1.0" : null, Music());
		Press("StageSelectUI/ButtonTriangle");
		Commands.Wait(2f);
		Press("StageSelectUI/ButtonStartTriangle");
		List<string> music = new List<string>();
		for (int i = 0; i < 5 * 60; i++) { Commands.Frames(1); music.Add(Music()); }
		string[] fade = music.Distinct().Where(m => m != null).ToArray();
		Assert.Equal(bgm, fade.Contains("STAGE_SELECT 0.5") && fade.Contains("GAME1 0.5") && music.Last() == "GAME1 1.0");

		// The tutorial's path, dragged a frame at a time while listening to the fold sounds.
		Vector2[] path = new[] { 10, 12, 15, 21, 20 }.Select(n => SceneBuilder.PieceScreenPos(n).Value).ToArray();
		SortedSet<double> pitches = new SortedSet<double>();
		EngineHost.PointerDown(path[0].x, path[0].y);
		for (int i = 0; i < 80; i++)
		{
			Vector2 p = Vector2.Lerp(path[i / 20], path[i / 20 + 1], Mathf.Min((i % 20 + 1) / 15f, 1f));
			EngineHost.PointerMove(p.x, p.y);
			Commands.Frames(1);
			foreach (AudioSource s in Heard().Where(s => s.clip.name == "PATARI")) { pitches.Add(System.Math.Round(s.pitch, 2)); }
		}
		EngineHost.PointerUp();
		Commands.Frames(3);
		Assert.Equal(se ? new[] { 1.05, 1.1, 1.15, 1.2 } : new double[0], pitches);
		Assert.Equal(se, Heard().Any(s => s.clip.name == "BREAK1"));
		Commands.Wait(1f);
		Assert.Equal(bgm ? new[] { "GAME1" } : new string[0], Heard().Select(s => s.clip.name));

		WaitForResult();
		Assert.Equal(se ? new[] { "RESULT" } : new string[0], Heard().Select(s => s.clip.name));
	}

	[Fact]
	public void ProgressAndSettingsSurviveARestart()
	{
		SaveData.SystemSaveData.SEEnabled = false;
		ToStageSelect();
		StartRun("Triangle");
		DragPieces(10, 12, 15, 21, 20);
		WaitForResult();

		SaveData.SystemSaveData = new SaveData.SystemData(); // a new process starts from what is stored
		Restart();
		Assert.False(SaveData.SystemSaveData.SEEnabled);
		Assert.Equal(2, SaveData.SystemSaveData.PlayCount);
		Assert.Equal(5, CustomSaveData.save_field.triangleTotalScore);
		Press("Robby/ButtonStart");
		Commands.Wait(3f);
		Press("StageSelectUI/ButtonSquare");
		Commands.Wait(2f);
		Assert.Equal(PieceManager.TYPE.SQUARE, SceneBuilder.Core.ModeSelect);

		// A stored value that names another class is refused before that class is built.
		SerializeHelper.Serialize(Property.SaveVersion() + "SystemSaveData", CustomSaveData.save_field);
		Assert.Throws<SerializationException>(() => SaveData.Load());
	}
}
