/*
 * Runs the stage-select intro and ending. On the first play (PlayCount 0) Start launches the
 * opening coroutine. It locks every input, collapses the hide objects, shows only tower 2, plays
 * the "Opening" clip and moves the player. It then bumps and saves PlayCount and restores the UI.
 * Later launches skip the opening and show tower 2 and its objects only when triangle and square
 * are both cleared. StartHexagonTower reveals that tower once, and _StartEnding plays "Ending"
 * with the camera and stage-select input paused.
 */
using UnityEngine;
using System.Collections;

public class Opening : Singleton<Opening>
{
    private Animation m_Animation;

    public GameObject[] m_HideObjects;
    public GameObject[] m_HexTowerObjects;
    public GameObject[] m_TutorialFingers;

    public GameObject m_HomeButton;
    public GameObject m_HexagonDiamond;
    public GameObject m_Butterfly;

    public void Start()
    {
		// Activated first so the opening path, which only rescales them, finds them active; the
		// returning-player branch below may deactivate them again.
		foreach (GameObject target in m_HexTowerObjects) {
			target.gameObject.SetActive(true);
		}
        m_Animation = animation;
        // The opening coroutine increments and saves PlayCount, so this branch runs only until one
        // opening has finished.
        if (SaveData.SystemSaveData.PlayCount == 0)
        {
            StartOpening();
        }
        else
        {
            m_Butterfly.SetActive(false);
            GameCoreControl.I.ToggleStageSelectObjects(true);

			// The hexagon tower stays hidden until both other towers are cleared; a time of 0
			// makes FadeOut/FadeIn apply at once.
			if (!CustomSaveData.save_field.triangleClear || !CustomSaveData.save_field.squareClear)
            {
                GameCoreControl.I.TowerSteps[2].FadeOut(0f);
				foreach (GameObject target in m_HexTowerObjects) {
					target.gameObject.SetActive(false);
				}
            }
            else
            {
                GameCoreControl.I.TowerSteps[2].FadeIn(0f);
				foreach (GameObject target in m_HexTowerObjects) {
					target.gameObject.SetActive(true);
				}
            }
        }
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so the butterfly is hidden for returning players even on
    /// re-enables after Start.
    /// </summary>
    public void OnEnable()
    {
        if (SaveData.SystemSaveData.PlayCount > 0)
        {
            m_Butterfly.SetActive(false);
        }
    }

	/// <summary>
	/// Acts only on the first unlock: tower 2 requested, hexagon still locked, triangle and square
	/// both cleared; input is restored in the fade-in callback.
	/// </summary>
	public void StartHexagonTower(int towerIndex)
	{
		StageSelectUI.I.ControllerEnabled = false;

		if (CustomSaveData.save_field.hexagonUnlock == false && CustomSaveData.save_field.triangleClear && CustomSaveData.save_field.squareClear && towerIndex == 2)
		{
			foreach (GameObject target in m_HexTowerObjects) { 
				// Undoes the (1,0,1) collapse that the opening applies to these objects.
				target.transform.localScale = new Vector3(1, 1, 1);
			}

			Vector3 pos_temp = GameCoreControl.I.TowerSteps[2].transform.position;
			pos_temp.y = -480f;
			GameCoreControl.I.TowerSteps[2].transform.position = pos_temp;

			// After the 0.5 s fade the unlock flag is persisted, so this branch never runs again
			// for this save.
			GameCoreControl.I.TowerSteps[2].FadeIn(0.5f, () => {
				StageSelectUI.I.ControllerEnabled = true;
                
				CustomSaveData.save_field.hexagonUnlock = true;
				CustomSaveData.Save();
				foreach (GameObject target in m_HexTowerObjects) {
					target.gameObject.SetActive(true);
				}

				App.UI.Dialog.ShowOK(App.UI.GetGameMessage("HEXAGON"), null);
            }
            );
		}
	}

    public void StartOpening()
    {
        StartCoroutine(_StartOpening());
    }

    /// <summary>
    /// Order matters: input is locked before the clip, and the camera is re-enabled only after the
    /// player has moved and 2 s have passed.
    /// </summary>
    public IEnumerator _StartOpening()
    {
        App.Sound.FadeBGM("OPENING", 1f, SoundManager.SOUND_KIND.BGM_00);

        m_HomeButton.SetActive(false);
        m_HexagonDiamond.SetActive(false);
        GameUI.I.ControllerEnabled = false;
        GameUI.I.BackKeyEnabled = false;
        GameCoreControl.I.EscapeLock = true;
        StageSelectUI.I.ControllerEnabled = false;
        StageSelectUI.I.BackKeyEnabled = false;

        foreach (GameObject hideObject in m_HideObjects)
        {
            // A y scale of 0 flattens each object; iTween.ScaleTo at the end grows them back to
            // one over 0.3 s.
            hideObject.transform.localScale = new Vector3(1, 0, 1);
        }
		foreach (GameObject hideObject in m_HexTowerObjects) {
			hideObject.transform.localScale = new Vector3(1, 0, 1);
		}
        StageCamera.I.enabled = false;
		// Translate defaults to the player's local space, so this shifts it 1000 units along its
		// own left axis.
		Player.I.gameObject.transform.Translate(Vector3.left * 1000);
        GameCoreControl.I.TowerSteps[0].FadeOut(0f);
        GameCoreControl.I.TowerSteps[1].FadeOut(0f);
        GameCoreControl.I.TowerSteps[2].FadeIn(0f);
        GameCoreControl.I.TowerSteps[2].EnegyCoreTop.SetActive(true);

        m_Animation.Play("Opening");
        // Polls once per frame end until the legacy Animation clip stops.
        while (m_Animation.isPlaying)
            yield return new WaitForEndOfFrame();

        Player.I.MoveToTower(2, new Vector3(0f, -330f, -40f));
        yield return new WaitForSeconds(2f);
        StageCamera.I.enabled = true;

        // Saved right away so the next launch takes the returning-player branch in Start.
        SaveData.SystemSaveData.PlayCount++;
        SaveData.Save();

        foreach (GameObject hideObject in m_HideObjects)
        {
            iTween.ScaleTo(hideObject, Vector3.one, 0.3f);
        }
        m_HomeButton.SetActive(true);
        m_HexagonDiamond.SetActive(true);
        GameUI.I.ControllerEnabled = true;
        GameUI.I.BackKeyEnabled = true;
        GameCoreControl.I.EscapeLock = false;
        StageSelectUI.I.ControllerEnabled = true;
        StageSelectUI.I.BackKeyEnabled = true;
        ToggleTutorialFingers(true);
        App.Sound.FadeBGM("STAGE_SELECT", 1f, SoundManager.SOUND_KIND.BGM_00);
    }

    public void ToggleTutorialFingers(bool sw)
    {
        foreach (GameObject obj in m_TutorialFingers)
        {
            obj.SetActive(sw);
        }
    }

    /// <summary>
    /// Reverses the opening's start state: triangle and square fade in over 0.5 s while the hexagon
    /// tower fades out over 1 s.
    /// </summary>
    public void OpeningTowerMove()
    {
        GameCoreControl.I.TowerSteps[0].FadeIn(0.5f);
        GameCoreControl.I.TowerSteps[1].FadeIn(0.5f);
        GameCoreControl.I.TowerSteps[2].FadeOut(1f);
    }

    public void StartEnding()
    {
        StartCoroutine(_StartEnding());
    }

    /// <summary>
    /// Reads m_Animation, the component cached in Start, to wait for the "Ending" clip; camera
    /// follow and input stay off until it stops.
    /// </summary>
    public IEnumerator _StartEnding()
    {
        StageCamera.I.enabled = false;
        StageSelectUI.I.ControllerEnabled = false;

        animation.Play("Ending");
        while (m_Animation.isPlaying)
            yield return new WaitForEndOfFrame();

        StageSelectUI.I.ControllerEnabled = true;
        StageCamera.I.enabled = true;
    }
}
