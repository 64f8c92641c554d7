using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// J1: the lobby's start button fades into the stage select; the first run plays the opening. The
/// game's world sleeps behind the lobby until then.
/// </summary>
public class StartTests : SceneTest
{
	[Fact]
	public void LobbyStartFadesIntoStageSelectAndFirstRunSavesPlayCount()
	{
		var lobby = Screen();
		Assert.Contains(lobby, l => l.StartsWith("button ButtonStart"));
		Commands.Wait(10f);
		Commands.Tap(90, 690);
		Commands.Tap(90, 400);
		Commands.Tap(390, 690);
		Assert.Equal(lobby, Screen());
		Assert.Equal(0, SaveData.SystemSaveData.PlayCount);

		CustomSaveData.save_field.squareTotalScore = 1250;
		Press("Robby/ButtonStart");
		Commands.Wait(3f);
		Assert.Equal(new[] { "OPENING" }, new[] { "OPENING", "STAGE_SELECT" }.Where(k => App.Sound.m_Object.Any(o => o.IsSoundKind(SoundManager.SOUND_KIND.BGM_00) && o.IsSoundName(k))));
		Assert.Equal(0, SaveData.SystemSaveData.PlayCount);
		// The opening folds the stage select's buttons flat: they are not shown.
		Assert.DoesNotContain(Screen(), l => l.StartsWith("button ButtonStart"));
		Commands.Wait(6f);
		Assert.Equal(GameCoreControl.STATE.STAGE_SELECT, SceneBuilder.Core.GetCurrentStateNo());
		Assert.Contains(Screen(), l => l == "text \"0%\" Text (90, 200)");
		Assert.Contains(Screen(), l => l.StartsWith("text \"25%\" Text (390, "));
		Assert.Equal(1, SaveData.SystemSaveData.PlayCount);
		Restart();
		Assert.Equal(1, SaveData.SystemSaveData.PlayCount);
	}
}
