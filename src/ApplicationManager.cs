using UnityEngine;

/// <summary>
/// Application screen state. Each change closes the screen of the state it leaves and opens the
/// next: MENU and ROBBY show the lobby, GAME hands over to the game controller and fades in,
/// RESULT opens the result popup.
/// </summary>
public class ApplicationManager : Singleton<ApplicationManager>
{
	public enum STATE
	{
		MENU,
		ROBBY,
		GAME,
		RESULT,
	}

	private STATE m_State = STATE.MENU;
	private int m_NowPlayCount = 0;

	/// <summary>
	/// Plays finished (result screens opened) since the start.
	/// </summary>
	public static int NowPlayCount
	{
		get { return I != null ? I.m_NowPlayCount : 0; }
	}

	/// <summary>
	/// Language of requests to the API: "ja" for Japanese, "en" for anything else.
	/// </summary>
	public static string CurrentLangQuery
	{
		get { return Property.language == SystemLanguage.Japanese ? "ja" : "en"; }
	}

	/// <summary>
	/// Opens the lobby of the starting MENU state.
	/// </summary>
	private void Start()
	{
		App.UI.Robby.Open();
	}

	public void Change(STATE state)
	{
		// Close the screen of the state being left.
		switch (m_State)
		{
		case STATE.MENU:
		case STATE.ROBBY:
			App.UI.Robby.Close();
			break;
		case STATE.RESULT:
			App.UI.Result.Close();
			break;
		}

		m_State = state;

		switch (state)
		{
		case STATE.MENU:
		case STATE.ROBBY:
			App.UI.Robby.Open();
			break;
		case STATE.GAME:
			// The screen is black here; the controller sets the game up before it fades in.
			App.GameControl.SendMessage("OnCompleteGameStartFadeOut");
			App.UI.FadeIn(delegate {
				App.GameControl.SendMessage("OnCompleteGameStartFadeIn");
			}, 1.0f);
			break;
		case STATE.RESULT:
			++m_NowPlayCount;
			App.UI.Result.Open();
			break;
		}
	}
}
