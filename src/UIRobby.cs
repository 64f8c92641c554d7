/*
 * Lobby screen that, on open, removes the stage buttons it created before from its grid and
 * rechecks installed packages for rewards. Its buttons either start the game or return to the menu
 * through a fade.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRobby : UIController
{
	public GameObject[] ButtonStagePrefabs;
	[SerializeField]
	private GameObject m_ButtonLocator;

	private List<UIStageSelectButton> m_Buttons = new List<UIStageSelectButton>();

	public override void Open()
	{
		base.Open();

		// clear child buttons of UIGrid
		UIGrid uiGrid = m_ButtonLocator.GetComponent<UIGrid>();

		// Each tracked button is taken out of the grid before it is destroyed, then the list is
		// emptied.
		foreach (var childButton in m_Buttons)
		{
			uiGrid.RemoveChild(childButton.transform);
			GameObject.Destroy(childButton.gameObject);
		}
		m_Buttons.Clear();
		
		uiGrid.repositionNow = true;
		uiGrid.repositionNow = true;
		
		// check installed package
		Singleton<RewardManager>.I.CheckInstalledPackage();
	}

	public void OnPushGameStart()
	{
		OnButtonPush(
			// OnPush select
				delegate {
				var key = App.GameControl.MenuBGM_Key;
				// Menu BGM is stopped over one second only when a key is set; the state changes
				// once the fade-out ends.
				if (!string.IsNullOrEmpty(key))
				{
					App.Sound.StopBGM(key, 1f, SoundManager.SOUND_KIND.BGM_00);
				}
				
				App.UI.FadeOut(delegate {
					App.State.Change(ApplicationManager.STATE.GAME);
				}, 1.0f);
			}
		);
	}

	private void OnPushBack()
	{
		OnButtonPush (
			delegate {
				// The lock is set inside the callback and cleared only after the state change in
				// the fade-out callback.
				this.ButtonLock = true;
				
				App.UI.FadeOut (
					delegate() {
					App.UI.FadeIn(null, 1.0f);
					
					App.State.Change (ApplicationManager.STATE.MENU);
					
					this.ButtonLock = false;
				},
					1.0f
					);
			}
		);
	}
}
