/*
 * Presses the lobby's back button and follows its fade, then drives the clear popup directly. A
 * string rank fills the rank label, while the int overload leaves it empty, and retry closes the
 * popup into a run with an empty pile.
 */
using UnityEngine;
using Xunit;

/// <summary>J15: the lobby (UIRobby) and the clear/game-over popup (score and rank panels, buttons wired by path).</summary>
public class PopupTests : SceneTest
{
	[Fact]
	public void LobbyAndClearPopupPanelsAndButtonsWork()
	{
		Press("Robby/ButtonBack");
		Commands.Wait(0.5f);
		// The fade sprite is shown half a second in and is gone three seconds in.
		Assert.Contains(Screen(), l => l.StartsWith("shape FadeSprite"));
		Commands.Wait(2.5f);
		Assert.DoesNotContain(Screen(), l => l.StartsWith("shape FadeSprite"));
		Assert.Contains(Screen(), l => l.StartsWith("button ButtonStart"));

		ToStageSelect();
		SceneBuilder.ResultClear.Open();
		SceneBuilder.ResultClear.SetScoreAndRank("9", "2nd");
		Assert.Equal("9", TextOf("Label Score"));
		Assert.Equal("2nd", TextOf("Label Rank"));
		Assert.Equal("Stage Clear", TextOf("Label StageClear"));
		Assert.Contains(Screen(), l => l.StartsWith("button Button Title"));

		SceneBuilder.ResultClear.SetScoreAndRank("7", 1);
		Assert.Equal("7", TextOf("Label Score"));
		Assert.Null(TextOf("Label Rank"));
		Press("ResultClear/Button Retry Icon");
		Commands.Wait(3f);
		Assert.Null(TextOf("Label Score"));
		Assert.Contains(Screen(), l => l.StartsWith("button ButtonPause"));
		Assert.Equal("0", TextOf("PileText"));
	}
}
