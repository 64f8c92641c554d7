using System;
using UnityEngine;
using Xunit;

/// <summary>
/// J14: the lobby's share button opens the share menu, which builds the general messages and posts
/// them; opened from the clear popup, it builds the result messages with the score.
/// </summary>
public class ShareTests : SceneTest
{
	[Fact]
	public void LobbyShareButtonOpensTheMenuThatPostsTheGeneralMessages()
	{
		Press("Robby/ButtonShare");
		Assert.Contains(Screen(), l => l.StartsWith("button ButtonTwitter"));
		Assert.DoesNotContain(Screen(), l => l.StartsWith("button ButtonLine") || l.StartsWith("button ButtonWhatsApp"));

		// Google+ and close lie over the lobby's start and back: the menu in front takes the taps.
		string log = Log(() => { Press("SNSMenu/ButtonTwitter"); Press("SNSMenu/ButtonFacebook"); Press("SNSMenu/ButtonGooglePlus"); });
		Assert.Contains("Application.OpenURL: https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString("http://game.example/\n#TileFold"), log);
		Assert.Contains("Native.postFacebook http://game.example/ | Tile Fold | ", log);
		Assert.Contains("Native.signInGooglePlus: not available", log);
		Assert.DoesNotContain(Screen(), l => l.StartsWith("shape FadeSprite"));

		Press("SNSMenu/ButtonClose");
		Commands.Wait(3f);
		Assert.DoesNotContain(Screen(), l => l.StartsWith("button ButtonTwitter"));
		Assert.Contains(Screen(), l => l.StartsWith("button ButtonStart"));
		Press("Robby/ButtonStart");
		Commands.Wait(3f);
		Assert.Equal(GameCoreControl.STATE.STAGE_SELECT, SceneBuilder.Core.GetCurrentStateNo());
	}

	[Fact]
	public void ShareButtonsPostTheResultMessagesWithTheScore()
	{
		ToStageSelect();
		SceneBuilder.Controller.Score = 7;
		SceneBuilder.ResultClear.Open();
		SceneBuilder.ResultClear.SetScoreAndRank("7", 1);
		Press("ResultClear/Button SNS");
		Assert.Contains(Screen(), l => l.StartsWith("button ButtonTwitter"));
		Assert.DoesNotContain(Screen(), l => l.StartsWith("button ButtonLine"));

		string log = Log(() => { Press("SNSMenu/ButtonTwitter"); Press("SNSMenu/ButtonFacebook"); });
		string text = "I piled up 7 tiles in Tile Fold! 7 tiles - can you pile more? http://game.example/\n#TileFold";
		Assert.Contains("Application.OpenURL: https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(text), log);
		Assert.Contains("Native.postFacebook http://game.example/ | Tile Fold | I piled up 7 tiles in Tile Fold! 7 tiles - can you pile more? ", log);

		Press("SNSMenu/ButtonClose");
		Assert.DoesNotContain(Screen(), l => l.StartsWith("button ButtonTwitter"));
	}
}
