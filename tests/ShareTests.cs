using System;
using UnityEngine;
using Xunit;

/// <summary>J14: the share menu, opened from the clear popup, builds the result messages with the score and posts them.</summary>
public class ShareTests : SceneTest
{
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
