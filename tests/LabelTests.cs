/*
 * Checks that the lobby's popup list offers exactly the known languages set here, that picking one
 * sets the current language, and that after pressing start the title label sits at 640 instead of
 * 600.
 */
using UnityEngine;
using Xunit;

/// <summary>J17: the labels take their texts from the message data; the language list offers the known languages.</summary>
public class LabelTests : SceneTest
{
	[Fact]
	public void LabelsShowTheMessageDataAndLanguageListSetsTheChosenLanguage()
	{
		// Both statics are restored in the finally block, so a failed assertion cannot leak them
		// into other tests.
		string[] savedKnown = Localization.knownLanguages;
		string savedLanguage = Localization.language;
		try
		{
			Localization.knownLanguages = new[] { "English", "Japanese" };
			Restart();
			Assert.Contains("text \"Tile Fold\" Title (240, 600)", Screen());

			UIPopupList list = SceneBuilder.UI.Robby.GetComponentInChildren<UIPopupList>();
			Assert.Equal(new[] { "English", "Japanese" }, list.items);
			list.value = "Japanese";
			Assert.Equal("Japanese", Localization.language);

			Press("Robby/ButtonStart");
			Commands.Wait(2f);
			Assert.Contains("text \"Tile Fold\" Title (240, 640)", Screen());
		}
		finally
		{
			Localization.knownLanguages = savedKnown;
			Localization.language = savedLanguage;
		}
	}
}
