using System.Linq;
using Xunit;

/// <summary>
/// J10: the towers' steps light up by the saved totals; a full tower with the player on top throws
/// its core, saves the clear and drops the player; the two first clears unlock the hexagon tower with
/// a dialog; clearing the hexagon tower plays the ending. The totals come from a returning player's
/// save rather than from dozens of quests.
/// </summary>
public class TowerProgressTests : SceneTest
{
	/// <summary>Steps of tower t showing the lit sprite.</summary>
	int Lit(int t)
	{
		return SceneBuilder.Core.TowerSteps[t].GetComponentsInChildren<exSprite>().Count(s => s.name.StartsWith("Step_") && s.atlas.elements[s.index].name == "step_on");
	}

	/// <summary>Saves the totals and clears of a returning player, then starts the game again.</summary>
	void Returning(int triangle, int square, int hexagon, bool squareClear)
	{
		SaveData.SystemSaveData.PlayCount = 1;
		SaveData.Save();
		CustomSaveData.SaveField f = CustomSaveData.save_field;
		f.tutorialFlag = true;
		f.triangleTotalScore = triangle;
		f.squareTotalScore = square;
		f.hexagonTotalScore = hexagon;
		f.squareClear = squareClear;
		CustomSaveData.Save();
		Restart();
		Press("Robby/ButtonStart");
		Commands.Wait(3f);
	}

	/// <summary>Climbs a tower into a run, leaves by the title button and comes back to the stage select.</summary>
	void ClimbAndComeBack(string tower)
	{
		StartRun(tower);
		Press("GameUI/ButtonTitle");
		Commands.Wait(3f);
		Press("Robby/ButtonStart");
		Commands.Wait(5f);
	}

	[Fact]
	public void FullTowersThrowTheirCoresUnlockTheHexagonAndEndTheGame()
	{
		Returning(5000, 2500, 5000, false);
		Assert.Equal(new[] { 10, 4, 10 }, new[] { Lit(0), Lit(1), Lit(2) });
		Assert.DoesNotContain(Screen(), l => l.StartsWith("button ButtonStartHexagon"));
		ClimbAndComeBack("Triangle");
		Assert.False(Player.I.IsTower);
		Assert.Contains(Screen(), l => l.StartsWith("shape EnergyCoreTop"));
		Restart();
		Assert.True(CustomSaveData.save_field.triangleClear);

		Returning(5000, 5000, 5000, true);
		Press("StageSelectUI/ButtonTriangle");
		Commands.Wait(2f);
		Press("StageSelectUI/ButtonHexagon");
		Commands.Wait(1f);
		Assert.Equal(App.UI.GetGameMessage("HEXAGON"), TextOf("Label"));
		Assert.True(CustomSaveData.save_field.hexagonUnlock);
		Press("Dialog/ButtonOK");
		ClimbAndComeBack("Hexagon");
		Assert.True(SceneBuilder.Opening.animation["Ending"].time > 0f);
		Restart();
		Assert.True(CustomSaveData.save_field.hexagonClear);
	}
}
