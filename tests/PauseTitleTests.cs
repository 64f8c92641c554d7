using UnityEngine;
using Xunit;

/// <summary>
/// J8: the pause button, the back key and going to the background pause a run while a drag is
/// awaited; resume, retry and title work from the pause menu. J9: the in-game title button and the
/// back key on the stage select fade back to the lobby.
/// </summary>
public class PauseTitleTests : SceneTest
{
	bool Shows(string name) { return Screen().Exists(l => l.StartsWith("button " + name + " (")); }

	[Theory]
	[InlineData("GameUI/ButtonPause", "PauseMenu/ButtonResume")]
	[InlineData("key escape", "PauseMenu/ButtonRetry")]
	[InlineData("pause", "PauseMenu/ButtonTitle")]
	public void PauseStopsTheClockAndTheMenuLeadsOn(string pause, string exit)
	{
		ToStageSelect();
		StartRun("Triangle");
		DragPieces(10, 12, 15, 21, 20);
		if (pause.Contains("/")) { Press(pause); } else { Play(pause); }
		string clock = TextOf("TimeText");
		Commands.Wait(2f);
		Assert.True(Shows("ButtonResume"));
		Assert.Equal(clock, TextOf("TimeText"));

		Press(exit);
		Commands.Wait(3f);
		Assert.False(Shows("ButtonResume"));
		if (exit.EndsWith("Title"))
		{
			Assert.True(Shows("ButtonStart"));
			Assert.False(Shows("ButtonPause"));
			return;
		}
		Assert.Equal(exit.EndsWith("Retry") ? "0" : "5", TextOf("PileText"));
		clock = TextOf("TimeText");
		Commands.Wait(2f);
		Assert.True(int.Parse(TextOf("TimeText")) < int.Parse(clock));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TitleFadesBackToTheLobby(bool inGame)
	{
		var lobby = Screen();
		ToStageSelect();
		if (inGame) { StartRun("Triangle"); Press("GameUI/ButtonTitle"); } else { Play("key escape"); }
		Assert.Contains(Screen(), l => l.StartsWith("shape FadeSprite"));
		Assert.False(Shows("ButtonStart"));
		Commands.Wait(3f);
		// The game's world sleeps again: the lobby shows just what it showed at the start.
		Assert.Equal(lobby, Screen());
		Press("Robby/ButtonStart");
		Commands.Wait(3f);
		Assert.Equal(GameCoreControl.STATE.STAGE_SELECT, SceneBuilder.Core.GetCurrentStateNo());
		Assert.True(Shows("ButtonStartTriangle"));
	}
}
