using UnityEngine;
using Xunit;

/// <summary>J1: the lobby's start button fades into the stage select; the first run plays the opening.</summary>
public class StartTests : SceneTest
{
	[Fact]
	public void LobbyStartFadesIntoStageSelectAndFirstRunSavesPlayCount()
	{
		Assert.Contains(Screen(), l => l.StartsWith("button ButtonStart"));
		CustomSaveData.save_field.squareTotalScore = 1250;
		ToStageSelect();
		Assert.Equal(GameCoreControl.STATE.STAGE_SELECT, SceneBuilder.Core.GetCurrentStateNo());
		Assert.Contains(Screen(), l => l == "text \"0%\" Text (90, 200)");
		Assert.Contains(Screen(), l => l.StartsWith("text \"25%\" Text (390, "));
		Assert.Equal(1, SaveData.SystemSaveData.PlayCount);
		Restart();
		Assert.Equal(1, SaveData.SystemSaveData.PlayCount);
	}
}
